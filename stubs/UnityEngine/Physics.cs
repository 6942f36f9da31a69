// Stand-ins for UnityEngine.Physics, Ray, RaycastHit and LayerMask. No physics world is simulated:
// gravity is held as state and a raycast hits nothing.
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
