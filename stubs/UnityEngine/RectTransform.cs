// Stand-in for UnityEngine.RectTransform: the UI transform's anchors, pivot and size, with Unity's
// maths for its rect, anchored position and offsets against the parent's rect. No layout pass
// runs: a rect keeps its size until the code sets it.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Setting an anchor or the pivot keeps the anchored position, as Unity does.
        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set
            {
                Vector2 anchored = anchoredPosition;
                _anchorMin = value;
                anchoredPosition = anchored;
            }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set
            {
                Vector2 anchored = anchoredPosition;
                _anchorMax = value;
                anchoredPosition = anchored;
            }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set
            {
                Vector2 anchored = anchoredPosition;
                _pivot = value;
                anchoredPosition = anchored;
            }
        }

        Rect ParentRect { get { return parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); } }

        // The point in the parent's space the anchored position is measured from.
        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                return new Vector2(
                    p.x + p.width * (_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x),
                    p.y + p.height * (_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y));
            }
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect;
                Vector2 size = sizeDelta + new Vector2(p.width * (_anchorMax.x - _anchorMin.x), p.height * (_anchorMax.y - _anchorMin.y));
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set
            {
                Vector2 p = AnchorReference + value;
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); }
            set
            {
                anchoredPosition = value;
                localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, _pivot); }
            set
            {
                Vector2 change = value - offsetMin;
                sizeDelta -= change;
                anchoredPosition += Vector2.Scale(change, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 change = value - offsetMax;
                sizeDelta += change;
                anchoredPosition += Vector2.Scale(change, _pivot);
            }
        }
    }
}
