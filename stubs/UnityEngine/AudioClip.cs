// Stand-in for UnityEngine.AudioClip: a sound asset with its length in seconds (no samples are
// kept; a blank placeholder is 0 s long).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; internal set; }
    }
}
