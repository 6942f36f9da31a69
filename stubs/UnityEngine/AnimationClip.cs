// Stand-in for UnityEngine.AnimationClip: an animation asset (no curves are kept).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        internal AnimationClip() { }
    }
}
