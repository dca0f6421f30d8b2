// Stand-in for UnityEngine.Animation (Unity engine, legacy): which of its clips it was told to play; no time passes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        /// <summary>True after Play or CrossFade until Stop, while the component is active and enabled.</summary>
        public bool isPlaying
        {
            get { return playing != null && isActiveAndEnabled; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            playing = clip.name;
            return true;
        }

        public void CrossFade(string animation)
        {
            if (!clips.ContainsKey(animation) && (clip == null || clip.name != animation))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return;
            }
            playing = animation;
        }

        public void Stop()
        {
            playing = null;
        }

        internal override void OnCopied(Component original, Func<object, object> map)
        {
            clips = new Dictionary<string, AnimationClip>(clips);
            playing = null;
        }
    }
}
