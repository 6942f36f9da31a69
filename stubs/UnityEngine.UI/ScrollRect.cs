// Stand-in for UnityEngine.UI.ScrollRect: dragging moves the content with the pointer, and the
// normalized positions are worked out from the content's and the viewport's rects as in Unity
// (no inertia or elastic movement is simulated).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        Vector2 _pointerStartLocalCursor;
        Vector2 _contentStartPosition;
        bool _dragging;

        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        RectTransform viewRect { get { return viewport != null ? viewport : (RectTransform)transform; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // No mouse-button check is made, unlike Unity, which starts a drag only for the left
            // button.
            if (!IsActive() || content == null) return;
            // No camera is passed where Unity passes eventData.pressEventCamera, so points map as
            // on an overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out _pointerStartLocalCursor);
            _contentStartPosition = content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || !IsActive()) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out Vector2 localCursor)) return;
            Vector2 position = _contentStartPosition + (localCursor - _pointerStartLocalCursor);
            Vector2 current = content.anchoredPosition;
            if (!horizontal) position.x = current.x;
            if (!vertical) position.y = current.y;
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { _dragging = false; }

        // The content's rect in the view's local space, on one axis.
        void Bounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            Rect view = viewRect.rect;
            viewMin = axis == 0 ? view.x : view.y;
            viewSize = axis == 0 ? view.width : view.height;
            Rect r = content.rect;
            float min = float.MaxValue, max = float.MinValue;
            foreach (Vector2 corner in new[] { new Vector2(r.x, r.y), new Vector2(r.x + r.width, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height) })
            {
                Vector3 p = viewRect.InverseTransformPoint(content.TransformPoint(corner));
                float v = axis == 0 ? p.x : p.y;
                min = Mathf.Min(min, v);
                max = Mathf.Max(max, v);
            }
            contentMin = min;
            contentSize = max - min;
            if (contentSize < viewSize)
            {
                // Content smaller than the view counts as view-sized, grown about its pivot.
                contentMin -= (viewSize - contentSize) * (axis == 0 ? content.pivot.x : content.pivot.y);
                contentSize = viewSize;
            }
        }

        float GetNormalizedPosition(int axis)
        {
            if (content == null) return 0f;
            Bounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
            if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            Bounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
            float hiddenLength = contentSize - viewSize;
            float contentBoundsMinPosition = viewMin - value * hiddenLength;
            Vector3 local = content.localPosition;
            // This always writes the position; Unity moves the content only when the change
            // exceeds 0.01, and then zeroes the velocity on that axis.
            float target = (axis == 0 ? local.x : local.y) + contentBoundsMinPosition - contentMin;
            if (axis == 0) local.x = target;
            else local.y = target;
            content.localPosition = local;
        }
    }
}
