// Stand-in for UnityEngine.UI.Image: the sprite shown and how much of it is filled (state only).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
