/*
 * Fullscreen talk data: strategy, avatar object and bubble text, which defaults to a dash.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialFullscreenTalkScreenData
    {
        public TutorialFullscreenTalkScreenViewStrategy viewStrategy;
        public GameObject characterAvatar;
        public string text = "-";
    }
}
