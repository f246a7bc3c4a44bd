// Stand-in for UnityEngine.AI's NavMeshAgent (replacement for the Unity engine): moves straight toward its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool pathPending
        {
            get { return false; }
        }

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public Vector3 destination
        {
            get { return hasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        internal override bool HasEngineUpdate
        {
            get { return true; }
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!hasPath || isStopped || !isActiveAndEnabled || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Transform t = transform;
            Vector3 from = t.position;
            Vector3 to = m_Destination;
            if (Vector3.Distance(from, to) <= stoppingDistance)
            {
                velocity = Vector3.zero;
                return;
            }
            // Moves in a straight line at full speed from the first frame, ignoring acceleration
            // and angularSpeed. Unity's agent follows a navmesh path.
            Vector3 next = Vector3.MoveTowards(from, to, speed * deltaTime);
            if (stoppingDistance > 0f && Vector3.Distance(next, to) < stoppingDistance)
            {
                next = to + (from - to).normalized * stoppingDistance;
            }
            t.position = next;
            velocity = (next - from) / deltaTime;
            Vector3 flat = new Vector3(next.x - from.x, 0f, next.z - from.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                t.rotation = Quaternion.LookRotation(flat);
            }
        }

        internal override void CopyBuiltinFrom(Component source)
        {
            NavMeshAgent a = (NavMeshAgent)source;
            speed = a.speed;
            angularSpeed = a.angularSpeed;
            acceleration = a.acceleration;
            stoppingDistance = a.stoppingDistance;
            updateRotation = a.updateRotation;
        }
    }
}
