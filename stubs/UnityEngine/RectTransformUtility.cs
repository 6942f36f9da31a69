// Stand-in for UnityEngine.RectTransformUtility: screen points mapped onto a RectTransform's plane
// with Unity's maths. With no camera (a screen-space overlay canvas) world units are screen pixels.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Vector3 normal = rect.rotation * -Vector3.forward;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(along, 0f)) return false;
            float enter = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (enter <= 0f) return false;
            worldPoint = ray.origin + ray.direction * enter;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 worldPoint)) return false;
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 localPoint)) return false;
            Rect r = rect.rect;
            return localPoint.x >= r.x && localPoint.x < r.x + r.width && localPoint.y >= r.y && localPoint.y < r.y + r.height;
        }
    }
}
