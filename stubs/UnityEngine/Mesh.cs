// Stand-in for UnityEngine.Mesh: a mesh asset (no geometry is kept).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        internal Mesh() { }
    }
}
