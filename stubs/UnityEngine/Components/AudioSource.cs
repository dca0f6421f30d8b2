// Stand-in for UnityEngine.AudioSource (Unity engine): play state of a sound source; nothing is heard and no time passes.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }

        public float pitch { get; set; } = 1f;

        /// <summary>True after Play until Stop, while the source is active and enabled.</summary>
        public bool isPlaying
        {
            get { return playing && isActiveAndEnabled; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        // Turning a source off stops it, as in Unity.
        void OnDisable()
        {
            playing = false;
        }

        internal override void OnCopied(Component original, Func<object, object> map)
        {
            playing = false;
        }
    }
}
