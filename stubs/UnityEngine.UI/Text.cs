// Stand-in for UnityEngine.UI.Text: the string shown and its style (nothing is drawn). The
// preferred width is worked out with a stand-in font: a half-width character (ASCII, half-width
// kana) advances half the font size, any other character the full size, and rich-text tags take
// no room.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        static readonly Regex RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }

        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines()) widest = Mathf.Max(widest, Width(line));
                return widest;
            }
        }

        string[] Lines() { return RichTextTag.Replace(_text, string.Empty).Split('\n'); }

        float Advance(char c) { return (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F) ? 0.5f : 1f) * fontSize; }

        float Width(string s)
        {
            float w = 0f;
            foreach (char c in s) w += Advance(c);
            return w;
        }
    }
}
