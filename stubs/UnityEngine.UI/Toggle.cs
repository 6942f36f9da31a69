// Stand-ins for UnityEngine.UI.Toggle and ToggleGroup: a change of isOn raises onValueChanged; a
// click on an active, interactable toggle flips it. In a group, a toggle turned on turns the
// group's other active toggles off, and the last one on stays on unless the group allows none.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (group != null && IsActive() && (_isOn || (!group.AnyTogglesOn() && !group.allowSwitchOff)))
                {
                    _isOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(_isOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
                if (other.group == this && other != toggle && other.isActiveAndEnabled) other.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>())
                if (t.group == this && t.isActiveAndEnabled && t.isOn) return true;
            return false;
        }
    }
}
