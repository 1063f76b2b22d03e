// Stand-in for UnityEngine's renderers, colliders, Animator, audio and asset types (engine not available here): state the host reads.
using System;
using System.Collections.Generic;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        [NonSerialized] internal bool visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public AnimatorUpdateMode updateMode;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public void SetTimeUpdateMode(DirectorUpdateMode mode)
        {
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            EngineHost.Played(this, stateName);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop is called, unlike Unity, where a clip that does not loop stops
            // playing at its end.
            isPlaying = true;
            var played = clip != null ? clip.name : "(none)";
            EngineHost.SoundLog.Add(played);
            EngineHost.Log.WriteLine("Sound: " + played);
        }

        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which waits the given
        /// number of seconds.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}

namespace UnityEngine.Experimental.Director
{
    public enum DirectorUpdateMode
    {
        UnscaledGameTime
    }
}
