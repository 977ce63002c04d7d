// Stand-in for Unity's KeyCode: the keys and mouse buttons the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        W,
        A,
        S,
        D,
        X,
        Space,
        LeftShift,
        Alpha1,
        Mouse0,
        Mouse1,
    }
}
