// Stand-in for UnityEngine.Sprite: a 2D image asset (no pixels are kept).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }
}
