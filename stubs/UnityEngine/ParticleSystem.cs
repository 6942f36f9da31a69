// Stand-in for UnityEngine.ParticleSystem: the emitter's settings and play state (no particles are
// simulated). A system plays from Play until Stop; one that does not loop ends once its delay,
// duration and the last particles' lifetime have passed in engine time.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool _playing;
        float _startTime;

        bool loop { get; set; } = true;

        public float duration { get; private set; } = 5f;

        public float startDelay { get; set; }

        public float startLifetime { get; set; } = 5f;

        public float startSpeed { get; set; } = 5f;

        public Color startColor { get; set; } = Color.white;

        public float gravityModifier { get; set; }

        public float emissionRate { get; set; } = 10f;

        public bool enableEmission { get; set; } = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying
        {
            get { return _playing && (loop || Time.time - _startTime < startDelay + duration + startLifetime); }
        }

        public void Play()
        {
            if (isPlaying) return;
            _playing = true;
            _startTime = Time.time;
        }

        // withChildren also plays the particle systems below this one.
        public void Play(bool withChildren)
        {
            Play();
            if (!withChildren) return;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                if (child != this) child.Play();
        }

        public void Stop() { _playing = false; }

        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            // A constant rate: its multiplier is the rate itself.
            public MinMaxCurve rate { get { return new MinMaxCurve { curveScalar = _system.emissionRate }; } }
        }

        public struct MinMaxCurve
        {
            public float curveScalar { get; set; }
        }
    }
}
