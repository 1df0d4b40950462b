// Stand-in for UnityEngine's navigation agent (Unity is an engine and isn't rebuilt here): no navmesh, the
// agent walks its object straight at the destination in the ground plane.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        Vector3 target;
        bool hasPath;

        public Vector3 destination { get { return target; } set { SetDestination(value); } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            this.target = target;
            hasPath = true;
            return true;
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent a in Object.FindObjectsOfType(typeof(NavMeshAgent)))
                if (a.isActiveAndEnabled) a.Step(dt);
        }

        void Step(float dt)
        {
            if (isStopped || !hasPath || dt <= 0f) return;
            Vector3 d = Flat(target - transform.position);
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            Vector3 dir = d / dist;
            transform.position += dir * Mathf.Min(speed * dt, dist);
            Vector3 e = transform.eulerAngles;
            transform.eulerAngles = new Vector3(e.x, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, e.z);
        }
    }
}
