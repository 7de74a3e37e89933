// Stands in for Unity's engine: UnityEngine.ParticleSystem (settings holder; no particles are simulated: a system is alive while it plays and emits).
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }

            public float constant { get { return constantMax; } set { constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // Like Unity's modules: a struct handle whose properties read and write the system.
        public struct EmissionModule
        {
            readonly ParticleSystem mSystem;
            internal EmissionModule(ParticleSystem system) { mSystem = system; }

            public bool enabled { get { return mSystem.mEmissionEnabled; } set { mSystem.mEmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return mSystem.mRateOverTime; } set { mSystem.mRateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return mSystem.mRateOverDistance; } set { mSystem.mRateOverDistance = value; } }
        }

        public struct MainModule
        {
            readonly ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }

            public bool loop { get { return mSystem.loop; } set { mSystem.loop = value; } }
            public float duration { get { return mSystem.duration; } set { mSystem.duration = value; } }
            public MinMaxCurve startSize { get { return mSystem.mStartSize; } set { mSystem.mStartSize = value; } }
            public MinMaxCurve startSpeed { get { return mSystem.mStartSpeed; } set { mSystem.mStartSpeed = value; } }
            public MinMaxCurve startLifetime { get { return mSystem.mStartLifetime; } set { mSystem.mStartLifetime = value; } }
            public float simulationSpeed { get { return mSystem.playbackSpeed; } set { mSystem.playbackSpeed = value; } }
            public bool playOnAwake { get { return mSystem.playOnAwake; } set { mSystem.playOnAwake = value; } }
            public int maxParticles { get { return mSystem.maxParticles; } set { mSystem.maxParticles = value; } }
        }

        internal bool mEmissionEnabled = true;
        internal MinMaxCurve mRateOverTime = 10f, mRateOverDistance = 0f;
        internal MinMaxCurve mStartSize = 1f, mStartSpeed = 5f, mStartLifetime = 5f;
        [NonSerialized] bool mStopped, mPaused;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float playbackSpeed { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;
        public Color startColor { get; set; } = Color.white;
        public float startSize { get { return mStartSize.constant; } set { mStartSize = value; } }
        public float startSpeed { get { return mStartSpeed.constant; } set { mStartSpeed = value; } }
        public float startLifetime { get { return mStartLifetime.constant; } set { mStartLifetime = value; } }
        public float emissionRate { get { return mRateOverTime.constant; } set { mRateOverTime = value; } }
        public int particleCount { get { return 0; } }

        // A system plays from the start when playOnAwake is set, as in Unity.
        public bool isPlaying { get { return !mStopped && !mPaused && (playOnAwake || mPlayed); } }
        public bool isStopped { get { return !isPlaying && !mPaused; } }
        public bool isPaused { get { return mPaused; } }
        [NonSerialized] bool mPlayed;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            mPlayed = true; mStopped = false; mPaused = false;
            if (withChildren) foreach (ParticleSystem p in Children()) { p.mPlayed = true; p.mStopped = false; p.mPaused = false; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        /// <summary>
        /// stopBehavior is ignored. Either way, this system and, with withChildren, its children
        /// stop counting as alive at once. In Unity only StopEmittingAndClear does that, and
        /// StopEmitting leaves a system alive until its particles have died.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            mStopped = true; mPaused = false;
            if (withChildren) foreach (ParticleSystem p in Children()) { p.mStopped = true; p.mPaused = false; }
        }
        /// <summary>
        /// Pauses only this system, while Unity's Pause() also pauses the child systems.
        /// </summary>
        public void Pause() { mPaused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            if (isPlaying && mEmissionEnabled) return true;
            if (withChildren) foreach (ParticleSystem p in Children()) if (p != this && p.isPlaying && p.mEmissionEnabled) return true;
            return false;
        }

        ParticleSystem[] Children() { return GetComponentsInChildren<ParticleSystem>(); }
    }

    public class ParticleSystemRenderer : Renderer { }
}
