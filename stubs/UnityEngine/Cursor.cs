// Stand-in for Unity's Cursor: holds the lock mode and visibility the game sets.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
