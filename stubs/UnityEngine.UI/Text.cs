// Stand-in for UnityEngine.UI.Text: the string shown and its style (nothing is drawn). The
// preferred sizes are worked out with a stand-in font: a half-width character (ASCII, half-width
// kana) advances half the font size, any other character the full size, a line is 1.15 font sizes
// high, rich-text tags take no room, and lines wrap at the rect's width.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        const float LineHeight = 1.15f;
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

        public float preferredHeight
        {
            get
            {
                float maxWidth = rectTransform.rect.width;
                int lines = 0;
                foreach (string line in Lines()) lines += WrappedLineCount(line, maxWidth);
                return lines * fontSize * LineHeight;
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

        // Greedy wrapping: a run of ASCII letters and digits stays on one line when it fits.
        int WrappedLineCount(string line, float maxWidth)
        {
            var words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                int start = i;
                if (char.IsLetterOrDigit(line[i]) && line[i] < 0x80)
                    while (i < line.Length && char.IsLetterOrDigit(line[i]) && line[i] < 0x80) i++;
                else i++;
                words.Add(line.Substring(start, i - start));
            }
            int count = 1;
            float x = 0f;
            foreach (string word in words)
            {
                float w = Width(word);
                if (x > 0f && x + w > maxWidth && word != " ")
                {
                    count++;
                    x = 0f;
                }
                x += w;
            }
            return count;
        }
    }
}
