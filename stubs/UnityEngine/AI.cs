// Stand-in for the Unity engine: navigation; the stand-in's scenes hold no baked navigation mesh, so no path is ever found and agents stay put.
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { return false; }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public Vector3 destination { get; set; }
        public bool hasPath { get { return false; } }
        public NavMeshPath path { get; } = new NavMeshPath();
        public bool SetDestination(Vector3 target) { destination = target; return false; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return false; }
    }
}
