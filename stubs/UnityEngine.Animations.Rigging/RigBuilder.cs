// Stand-in for the Animation Rigging package's RigBuilder: a Behaviour turned on and off, no bones here.
namespace UnityEngine.Animations.Rigging
{
    public class RigBuilder : Behaviour
    {
    }
}
