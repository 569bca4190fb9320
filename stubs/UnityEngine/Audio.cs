// Stand-in for the Unity engine's audio (UnityEngine namespace): no sound device; a source "plays" its clip for
// the clip's length (in real time, scaled by pitch), then stops unless it loops. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Sound data: tests set length (seconds); frequency defaults to 44100.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
        public int samples { get { return (int)(length * frequency); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, bypassEffects, ignoreListenerVolume;
        public bool playOnAwake = true;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f;
        public float time { get; set; }
        bool playing, paused;
        readonly List<float> oneShots = new List<float>();

        public int timeSamples
        {
            get { return (int)(time * (clip != null ? clip.frequency : 44100)); }
            set { time = value / (float)(clip != null ? clip.frequency : 44100); }
        }
        public bool isPlaying { get { return (playing && !paused) || oneShots.Count > 0; } }

        /// <summary>Plays the clip from time (from the start when it was already playing).</summary>
        public void Play()
        {
            if (clip == null) return;
            if (playing && !paused) time = 0f;
            if (time >= clip.length) time = 0f;
            playing = true; paused = false;
        }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) oneShots.Add(oneShot.length); }
        public void Stop() { playing = paused = false; time = 0f; oneShots.Clear(); }
        public void Pause() { if (playing) paused = true; }

        internal override void EngineAwake() { if (playOnAwake && enabled && clip != null) Play(); }

        internal override void EngineUpdate()
        {
            if (!enabled) { if (isPlaying) Stop(); return; }
            if (AudioListener.pause) return;
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= dt) <= 0f) oneShots.RemoveAt(i);
            if (!playing || paused || clip == null) { if (clip == null) playing = false; return; }
            time += dt;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else { playing = false; time = 0f; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        static AudioListener() { Host.Resetting += () => { volume = 1f; pause = false; }; }
    }
}
