// Stand-in for the Animation Rigging package's Rig: a plain Behaviour, no bones here.
namespace UnityEngine.Animations.Rigging
{
    public class Rig : Behaviour
    {
    }
}
