// Stand-in for UnityEngine.UI.Scrollbar: its position, kept within 0..1 (state only).
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float _value;

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }
}
