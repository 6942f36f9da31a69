// Stand-ins for UnityEngine.UI.Selectable and SpriteState: the base of the UI controls, which take
// events only while interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public SpriteState spriteState { get; set; }

        public virtual bool IsInteractable() { return interactable; }
    }

    public struct SpriteState
    {
    }
}
