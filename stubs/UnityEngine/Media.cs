// Stand-in for Unity's sound, animation, effects and rendering (Unity can't run here): plain state
// that the scripts set and read, with no output. Art is a bare Sprite, a sound a silent clip of
// some length.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        double playedAt = double.NaN;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        /// <summary>Until the clip's length has passed, or for good when looping.</summary>
        public bool isPlaying
        {
            get { return clip != null && !double.IsNaN(playedAt) && (loop || StandIn.time - playedAt < clip.length); }
        }

        public void Play() { playedAt = StandIn.time; }

        /// <summary>Plays on awake, as Unity's default.</summary>
        internal override void OnActivated()
        {
            if (clip != null) Play();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last state played, for the host and tests.</summary>
        public string playedState { get; private set; }

        public void Play(string stateName) { playedState = stateName; }
    }

    public class Material
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Behaviour
    {
        [System.NonSerialized] Material own;

        public Material material { get { return own ?? (own = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        bool playing;
        float rate = 10;

        public float startLifetime { get; set; } = 5;
        public float startSize { get; set; } = 1;
        public float startSpeed { get; set; } = 5;
        public bool isPlaying { get { return playing; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        /// <summary>Counts one live particle while playing with a positive emission rate and start lifetime.</summary>
        public int GetParticles(Particle[] particles)
        {
            return playing && rate > 0 && startLifetime > 0 && particles.Length > 0 ? 1 : 0;
        }

        /// <summary>Plays on awake, as Unity's default.</summary>
        internal override void OnActivated() { playing = true; }

        public struct Particle { }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(system.rate); }
                set { system.rate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
