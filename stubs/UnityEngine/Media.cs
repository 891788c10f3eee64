// Stand-in for the engine's rendering, sound, animation and particle components: nothing is drawn or
// heard; each keeps the state the game sets and reads (material, clip and volume, the cross-faded
// animation clip, a particle system's lifetime).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return _offsets.TryGetValue(propertyName, out offset) ? offset : new Vector2(0, 0);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        // The last clip played with PlayOneShot: there is no speaker, so this is what can be heard.
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public WrapMode wrapMode = WrapMode.Once;
        public float speed = 1f;
        public int layer;
    }

    // Tracks the clip cross-faded last: it plays until its length has passed, a looping clip stays.
    public class Animation : Behaviour
    {
        public List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] AnimationState _playing;
        [NonSerialized] double _playedAt;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.name = newName;
            state.clip = clip;
            states.Add(state);
        }

        public void CrossFade(string animation)
        {
            _playing = this[animation];
            _playedAt = Engine.time;
        }

        public bool IsPlaying(string name)
        {
            if (_playing == null || _playing.name != name) return false;
            return _playing.wrapMode == WrapMode.Loop || Engine.time - _playedAt < _playing.clip.length / _playing.speed;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        [NonSerialized] readonly double _startedAt = Engine.time;

        // Alive for its duration after it starts (when the component comes into being).
        public bool IsAlive(bool withChildren) { return Engine.time - _startedAt < duration; }
    }
}
