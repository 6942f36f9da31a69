// Stand-in for UnityEngine.UI.Slider: a value kept within 0..maxValue; a change raises
// onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float _maxValue = 1f;
        float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        public float value
        {
            get { return _value; }
            set
            {
                // The lower bound is fixed at 0, unlike Unity's Slider, which clamps to minValue.
                float clamped = Mathf.Clamp(value, 0f, _maxValue);
                if (_value == clamped) return;
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}
