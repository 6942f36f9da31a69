// Stand-in for UnityEngine.TextAsset: the bytes of a text entry of a bundle or of Resources
// (.txt, .bytes, .json, .xml, .csv, or no extension), read as UTF-8 text (a byte order mark is
// honoured).
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }

        internal TextAsset(byte[] bytes, string name)
        {
            _bytes = bytes ?? new byte[0];
            this.name = name;
        }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(_bytes, false), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        // Unity hands out a fresh copy on each read.
        public byte[] bytes { get { return (byte[])_bytes.Clone(); } }

        public override string ToString() { return text; }
    }
}
