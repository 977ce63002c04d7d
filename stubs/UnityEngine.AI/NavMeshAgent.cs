// Stand-in for Unity's NavMeshAgent: walks its transform straight to the destination within the NavMesh at speed,
// turning toward where it walks at angularSpeed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        private Vector3 target;
        private bool hasPath;

        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            this.target = NavMesh.Nearest(target);
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        private void Step()
        {
            if (!hasPath)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 from = transform.position;
            Vector3 onMesh = NavMesh.Nearest(from);
            Vector3 toTarget = target - onMesh;
            // Each step goes straight from the nearest mesh point toward the target at full speed;
            // unlike Unity's agent, there is no path around obstacles, no acceleration and no
            // stopping distance.
            Vector3 next = Vector3.MoveTowards(onMesh, target, speed * Time.deltaTime);
            transform.position = next;
            velocity = (next - from) / Time.deltaTime;
            if (next == target) hasPath = false;
            Vector3 flat = new Vector3(toTarget.x, 0, toTarget.z);
            if (angularSpeed > 0 && flat.sqrMagnitude > 1e-6f)
            {
                float angle = Vector3.SignedAngle(new Vector3(transform.forward.x, 0, transform.forward.z), flat, Vector3.up);
                float turn = Mathf.Clamp(angle, -angularSpeed * Time.deltaTime, angularSpeed * Time.deltaTime);
                transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * transform.rotation;
            }
        }

        /// <summary>Moves the enabled agents; a disabled agent loses its path, as in Unity.</summary>
        internal static void StepAll()
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.enabled) agent.Step();
                else agent.ResetPath();
            }
        }
    }
}
