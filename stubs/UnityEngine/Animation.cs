// Stands in for Unity's engine: UnityEngine.Animator and Animation (parameters and play state are kept; nothing is animated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> mParams;

        Dictionary<string, object> mParameters { get { return mParams ?? (mParams = new Dictionary<string, object>()); } }

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public void SetBool(string name, bool value) { mParameters[name] = value; }
        public bool GetBool(string name) { object v; return mParameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { mParameters[name] = value; }
        public float GetFloat(string name) { object v; return mParameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { mParameters[name] = value; }
        public int GetInteger(string name) { object v; return mParameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        /// <summary>
        /// A trigger stays set here until ResetTrigger, and GetBool reads it as true, while Unity
        /// clears a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { mParameters[name] = true; }
        public void ResetTrigger(string name) { mParameters.Remove(name); }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Rebind() { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        bool mPlaying;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return mPlaying; } }

        /// <summary>
        /// This returns true even with no clip, while Unity returns false when there is nothing to
        /// play.
        /// </summary>
        public bool Play() { mPlaying = true; return true; }
        public bool Play(string animation) { mPlaying = true; return true; }
        public void Stop() { mPlaying = false; }
        public void Stop(string name) { mPlaying = false; }
        public bool IsPlaying(string name) { return mPlaying; }
    }
}
