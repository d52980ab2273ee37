// Stand-in of the Unity engine (not Unity itself): sound sources whose clock runs while they play,
// animators, particle systems and cameras, with only the members that src/ and example/ call.
using System.Linq;

namespace UnityEngine
{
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
        private float delay;
        public AudioClip clip;
        public float time;
        public float pitch = 1f;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>Plays from its time.</summary>
        public void Play()
        {
            delay = 0;
            isPlaying = true;
        }

        public void PlayDelayed(float seconds)
        {
            Play();
            delay = seconds;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>At the clip's end it stops and its time returns to 0.</summary>
        internal void Tick(float dt)
        {
            if (!isPlaying) return;
            if (delay > 0)
            {
                delay -= dt;
                return;
            }
            time += dt;
            if (clip == null || time >= clip.length)
            {
                isPlaying = false;
                time = 0;
            }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the last trigger set.</summary>
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Stand-in only: how often it was played.</summary>
        public int plays;

        public void Play()
        {
            plays++;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }
    }
}
