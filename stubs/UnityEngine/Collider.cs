// Stand-ins for UnityEngine.Collider, Bounds, Collision and ContactPoint. No physics is simulated,
// so no collision is ever reported; a collider's bounds are a point at its transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; }

        public Vector3 size { get; }
    }

    public class Collision
    {
        public Transform transform { get { return null; } }

        public ContactPoint[] contacts { get { return new ContactPoint[0]; } }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; }

        public Collider thisCollider { get; }

        public Collider otherCollider { get; }
    }
}
