// Stand-in for UnityEngine.FontStyle: the style a UI text is drawn in.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }
}
