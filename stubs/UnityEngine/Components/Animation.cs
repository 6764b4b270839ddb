// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and Animator (UnityEngine), written for this project; not Unity's code.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return clip.length; } }
    }

    // Clips are known by name; a name the prefab did not list plays as a 1 s clip (the art is not here).
    // A clip "plays" for its length in scaled time.
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> mStates = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        internal bool mAutoPlayed;

        internal override void Cloned()
        {
            var own = new List<AnimationState>();
            foreach (AnimationState s in mStates)
                own.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode, blendMode = s.blendMode });
            mStates = own;
            mAutoPlayed = false;
        }

        public AnimationState this[string name] { get { return State(name); } }
        public bool isPlaying { get { foreach (var s in mStates) if (s.enabled) return true; return false; } }
        public AnimationClip GetClip(string name) { return State(name).clip; }

        AnimationState State(string name)
        {
            if (name == null) return null;
            foreach (var s in mStates) if (s.name == name) return s;
            return AddState(new AnimationClip { name = name }, name);
        }

        internal AnimationState AddState(AnimationClip c, string name)
        {
            mStates.RemoveAll(s => s.name == name);
            var st = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
            mStates.Add(st);
            return st;
        }
        public void AddClip(AnimationClip c, string newName) { AddState(c, newName); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState st = State(animation);
            foreach (var s in mStates)
                if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) { s.enabled = false; s.time = 0; }
            st.enabled = true;   // already playing: keeps its time, like Unity
            // Always returns true, even for a name no clip was added under, unlike Unity, which
            // returns false when the animation cannot be played.
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// Switches at once and ignores fadeLength, while Unity blends the weights from the old
        /// clips to the new one over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

        internal void Tick(float dt)
        {
            if (!mAutoPlayed) { mAutoPlayed = true; if (playAutomatically && clip != null && !isPlaying) Play(); }
            if (!enabled) return;
            foreach (var s in mStates)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode;
                if (s.time >= s.length && (w == WrapMode.Default || w == WrapMode.Once)) { s.enabled = false; s.time = 0; }
                else if (s.time >= s.length && w == WrapMode.ClampForever) s.time = s.length;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { mParams[name] = value; }
        /// <summary>
        /// The values are only stored and nothing here reads them, whereas Unity feeds them to the
        /// controller's state machine, which also consumes a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { mParams[name] = true; }
    }
}
