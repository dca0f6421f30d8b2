/*
 * Settings for one HUD avatar step: placement, bubble term, avatar prefab, click callbacks and the
 * tap-to-continue hint.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class TutorialHudAvatarPanelData
    {
        public TutorialHudAvatarPanelViewStrategy viewStrategy;
        /// <summary>
        /// An X of 0 means the panel stays centred horizontally.
        /// </summary>
        public float positionX = 0f;
        public float positionY = 0.1389f;
        public string textTerm = "-";
        public GameObject tutorialAvatarPrefab;
        public UnityAction onAvatarClicked;
        public UnityAction onScreenClicked;
        public bool tapToContinue = false;
        public float tapToContinueDelay = 0f;
    }
}
