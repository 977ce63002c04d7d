// Stand-in for Unity's Rigidbody: velocity, gravity and kinematic flag, moved in the Engine's physics step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }
}
