// Stand-in for UnityEngine.ParticleSystem (Unity engine): play state of an emitter; no particles are simulated.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing;

        /// <summary>True after Play until Stop, while the object is active.</summary>
        public bool isPlaying
        {
            get { return playing && gameObject != null && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            Play(true);
        }

        /// <summary>Also plays the particle systems below it unless told not to, as in Unity.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Affected(withChildren))
            {
                if (system.gameObject.activeInHierarchy) system.playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Affected(withChildren)) system.playing = false;
        }

        /// <summary>Nothing lingers here: a system is alive while it (or one below it) plays.</summary>
        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in Affected(withChildren))
            {
                if (system.isPlaying) return true;
            }
            return false;
        }

        ParticleSystem[] Affected(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal override void OnCopied(Component original, Func<object, object> map)
        {
            playing = false;
        }
    }
}
