// Stand-in for UnityEngine.LODGroup: the group's size in local space, held as state.
namespace UnityEngine
{
    public class LODGroup : Component
    {
        public float size { get; set; } = 1f;
    }
}
