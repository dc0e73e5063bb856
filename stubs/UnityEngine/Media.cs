// A plain stand-in for Unity's engine: renderers, particles, sound and animation clips, which print what they would show or play.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform, size);
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting;
    }

    public class ParticleSystem : Component
    {
        float until;

        /// <summary>
        /// Plays for one second of engine time whatever the system's settings, and Clear does
        /// nothing, unlike Unity's particle systems.
        /// </summary>
        public bool isPlaying => Engine.time < until;

        public void Play()
        {
            until = Engine.time + 1;
            Console.WriteLine("particles: " + name);
        }

        public void Clear() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) => (this.name, this.length) = (name, length);

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) =>
            Console.WriteLine("audio " + name + ": " + clip.name + " (volume " + volume.ToString(CultureInfo.InvariantCulture) + ")");
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length;

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public abstract class ClipPlayer : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly List<(AnimationClip clip, int start)> playing = new List<(AnimationClip, int)>();

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        internal void PlayClip(string name)
        {
            if (clips.TryGetValue(name, out var clip)) playing.Add((clip, Engine.frame));
        }

        // clips run on frames, not on scaled time, so they go on while the game is paused
        internal void Tick()
        {
            foreach (var (clip, start) in playing.ToArray())
            {
                foreach (var e in clip.events)
                    if (Frames(e.time) == Engine.frame - start) gameObject.SendMessage(e.functionName);
                if (Engine.frame - start >= Frames(clip.length)) playing.Remove((clip, start));
            }
        }

        static int Frames(float seconds) => (int)Math.Round(seconds * 60);
    }

    public class Animator : ClipPlayer
    {
        readonly HashSet<string> parameters = new HashSet<string>();

        /// <summary>
        /// Returns true once a trigger of that name has been set and never resets it, whereas Unity
        /// clears triggers when they are consumed. SetTrigger here plays the clip of that name at
        /// once.
        /// </summary>
        public bool GetBool(string name) => parameters.Contains(name);

        public void SetTrigger(string name)
        {
            parameters.Add(name);
            PlayClip(name);
        }
    }

    public class Animation : ClipPlayer
    {
        public void Play(string animation) => PlayClip(animation);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// An unknown name gives 0 and true here, whereas Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool GetFloat(string name, out float value)
        {
            values.TryGetValue(name, out value);
            return true;
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}
