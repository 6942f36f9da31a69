// Stand-ins for UnityEngine.UI.LayoutGroup, HorizontalOrVerticalLayoutGroup and
// HorizontalLayoutGroup: the layout settings of a group (state only; no layout pass runs).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
