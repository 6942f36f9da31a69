// Stand-in for UnityEngine.Font: a font asset (no glyphs are kept).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        internal Font() { }
    }
}
