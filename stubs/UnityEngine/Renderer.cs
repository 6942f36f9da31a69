// Stand-ins for UnityEngine.Renderer and SpriteRenderer: what is drawn with which material, held as
// state. Nothing is rendered; isVisible tells whether the object's position lies in the view of an
// enabled camera.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.isActiveAndEnabled) continue;
                    Vector3 v = cam.WorldToViewportPoint(transform.position);
                    if (v.z > cam.nearClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
                }
                return false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
}
