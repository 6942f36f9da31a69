// Stand-in for UnityEngine.Rigidbody: the body's settings and motion held as state. No physics is
// simulated: forces are not integrated and the body never falls asleep; position and rotation are
// those of its transform.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public Vector3 centerOfMass { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force) { }

        public void AddForceAtPosition(Vector3 force, Vector3 position) { }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }

        public bool IsSleeping() { return false; }

        public void WakeUp() { }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force = 0
    }
}
