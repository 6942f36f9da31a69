// Stand-ins for UnityEngine.Physics, Ray, RaycastHit and LayerMask. No physics world is simulated:
// gravity is held as state and a raycast hits nothing. Triggers alone are checked: after each
// fixed step (FramePump) a trigger collider and another collider, one of them on a Rigidbody (on
// its object or a parent), whose bounds have come to overlap are each told OnTriggerEnter(the
// other), on the collider's object and on its Rigidbody's, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void CheckTriggers()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in FramePump.LiveObjects())
                if (go && go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled) colliders.Add(c);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.GetComponentInParent<Rigidbody>(), bodyB = b.GetComponentInParent<Rigidbody>();
                    if (!a.isTrigger && !b.isTrigger || bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    Enter(a, bodyA, b);
                    Enter(b, bodyB, a);
                }
            _touching.Clear();
            _touching.UnionWith(now);
        }

        static void Enter(Collider self, Rigidbody body, Collider other)
        {
            self.gameObject.SendMessage("OnTriggerEnter", other);
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage("OnTriggerEnter", other);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Transform transform { get { return null; } }
    }

    // Unity's built-in layers; the project's own layer names (kept in its settings, which the
    // stand-in does not have) get the free user layers from 8 up in the order they are first asked.
    public struct LayerMask
    {
        static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            lock (_layers)
            {
                if (string.IsNullOrEmpty(layerName)) return -1;
                int index = _layers.IndexOf(layerName);
                if (index >= 0) return index;
                if (_layers.Count >= 32) return -1;
                _layers.Add(layerName);
                return _layers.Count - 1;
            }
        }
    }
}
