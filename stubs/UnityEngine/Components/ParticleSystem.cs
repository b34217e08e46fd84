// Stand-in for Unity's ParticleSystem: it keeps its playing state and module settings; no particles exist.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        bool _playing = true, _paused;
        float _speed = 1f;
        Vector3 _shapeScale = Vector3.one;

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float simulationSpeed { get { return _ps._speed; } set { _ps._speed = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem _ps;
            internal ShapeModule(ParticleSystem ps) { _ps = ps; }
            public Vector3 scale { get { return _ps._shapeScale; } set { _ps._shapeScale = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p._playing = true; p._paused = false; }); }
        public void Stop() { Stop(true); }
        /// <summary>
        /// stopBehavior is ignored: both values only clear the playing flag, while Unity's
        /// StopEmittingAndClear also removes live particles.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { Each(withChildren, p => { p._playing = false; p._paused = false; }); }

        void Each(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }
    }
}
