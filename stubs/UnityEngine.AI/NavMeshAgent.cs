// Stand-in for Unity's navigation agent (no Unity here): it walks straight to its destination
// over flat ground at its speed, and stops within the stopping distance or when stopped.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public int avoidancePriority = 50;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step()
        {
            if (!enabled || isStopped || destination == null) return;
            var to = destination.Value - transform.position;
            to.y = 0;
            float left = to.magnitude - stoppingDistance, step = speed * Time.deltaTime;
            if (left <= 0) return;
            transform.position += to.normalized * System.Math.Min(step, left);
        }
    }
}
