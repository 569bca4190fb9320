// Stand-in for the Unity engine's legacy Animation (UnityEngine namespace): no curves are sampled; a played clip
// runs for its length (scaled time, over its state's speed), then stops unless it wraps. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>Animation data: tests set length (seconds).</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get { return playing; } set { playing = value; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        /// <summary>The default clip (setting it also adds it under its name).</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
        }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

        public bool isPlaying { get { return states.Any(s => s.playing); } }

        /// <summary>Plays the default clip (or the named one), stopping the others; one already playing goes on.</summary>
        public bool Play() { return defaultClip != null && Play(defaultClip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            // Every other state is stopped and rewound whatever mode or layer is passed, and
            // Play(PlayMode) ignores its mode too, unlike Unity, where StopSameLayer stops only
            // the states on the same layer.
            foreach (AnimationState s in states) if (s != state) { s.playing = false; s.time = 0f; }
            if (!state.playing && state.speed < 0f && state.time <= 0f) state.time = state.length;
            state.playing = true;
            autoPlayDone = true;
            return true;
        }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } autoPlayDone = true; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.playing = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        bool autoPlayDone;
        internal override void EngineAwake() { if (playAutomatically && enabled && !autoPlayDone) Play(); autoPlayDone = true; }

        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (AnimationState s in states.ToList())
            {
                if (!s.playing) continue;
                s.time += Time.deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) continue;
                if ((s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f)) { s.playing = false; s.time = 0f; }
            }
        }
    }
}
