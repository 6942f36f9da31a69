// Stand-in for UnityEngine.AudioSource: playback state only (no sound is made). A source plays from
// Play until Stop; a clip that does not loop ends once its length has passed in unscaled engine
// time, and counts as playing at least for the frame it was started in.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool _playing;
        int _startFrame;
        float _endTime;
        int _oneShotFrame = -1;
        float _oneShotEnd;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool loop { get; set; }

        public float spatialBlend { get; set; }

        public bool isPlaying
        {
            get
            {
                bool main = _playing && (loop || Time.frameCount == _startFrame || Time.realtimeSinceStartup < _endTime);
                bool oneShot = Time.frameCount == _oneShotFrame || Time.realtimeSinceStartup < _oneShotEnd;
                return main || oneShot;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _startFrame = Time.frameCount;
            _endTime = Time.realtimeSinceStartup + clip.length;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            _oneShotFrame = Time.frameCount;
            _oneShotEnd = Mathf.Max(_oneShotEnd, Time.realtimeSinceStartup + clip.length);
        }

        public void Stop()
        {
            _playing = false;
            _oneShotFrame = -1;
            _oneShotEnd = 0f;
        }
    }
}
