// Stand-in for Unity's navigation: an agent walks straight toward its destination on its own height; no navmesh: the
// walkable surface is the tops of the solid boxes that have no body.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, IEngineTicked
    {
        Vector3 _destination;
        bool _hasPath;
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public Vector3 destination { get => _hasPath ? _destination : transform.position; set { _destination = value; _hasPath = true; } }
        public Vector3 steeringTarget => Flat(destination);

        Vector3 Flat(Vector3 p) => new Vector3(p.x, transform.position.y, p.z);

        void IEngineTicked.EngineTick()
        {
            if (!enabled || isStopped || !_hasPath) return;
            transform.position = Vector3.MoveTowards(transform.position, Flat(_destination), speed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>The point dropped onto the highest walkable surface below it within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            foreach (var c in Engine.Live<Collider>())
            {
                var b = c.bounds;
                var drop = sourcePosition.y - b.max.y;
                if (!c.Live || c.isTrigger || c.attachedRigidbody != null || drop < 0 || drop > maxDistance || (hit.hit && b.max.y <= hit.position.y) ||
                    sourcePosition.x < b.min.x || sourcePosition.x > b.max.x || sourcePosition.z < b.min.z || sourcePosition.z > b.max.z) continue;
                hit = new NavMeshHit { position = new Vector3(sourcePosition.x, b.max.y, sourcePosition.z), hit = true };
            }
            return hit.hit;
        }
    }
}
