// Stand-in for UnityEngine.UI.InputField: its text, set as Unity sets it (each character passed
// through onValidateInput when there is one, the characterLimit applied), raising onValueChanged
// when it changes. No keyboard is attached, so text only changes when the code sets it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Custom = 9
        }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        [Obsolete("onValueChange has been renamed to onValueChanged")]
        public OnChangeEvent onValueChange
        {
            get { return onValueChanged; }
            set { onValueChanged = value; }
        }

        public OnValidateInput onValidateInput { get; set; }

        public ContentType contentType { get; set; }

        public int characterLimit { get; set; }

        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                value = (value ?? string.Empty).Replace("\0", string.Empty);
                if (onValidateInput != null)
                {
                    string validated = string.Empty;
                    int count = characterLimit > 0 ? Math.Min(characterLimit, value.Length) : value.Length;
                    for (int i = 0; i < count; i++)
                    {
                        char c = onValidateInput(validated, validated.Length, value[i]);
                        if (c != 0) validated += c;
                    }
                    value = validated;
                }
                else if (characterLimit > 0 && value.Length > characterLimit)
                {
                    value = value.Substring(0, characterLimit);
                }
                _text = value;
                onValueChanged.Invoke(_text);
            }
        }
    }
}
