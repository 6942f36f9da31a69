// Stand-in for UnityEngine.UI.LayoutElement: the size a layout should give the element (state
// only; no layout pass runs). -1 means not set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight { get; set; } = -1f;
    }
}
