// Stand-in for UnityEngine.UI.ContentSizeFitter, the component that sizes a rect to its content
// (state only; no layout pass runs).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
