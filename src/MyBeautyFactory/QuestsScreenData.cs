/*
 * Serializable bundle of what a quests screen view strategy can apply: chapter title, avatar
 * prefab, facility icon, title key, speech text, close action and confirm button data.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using Hospital;

using SmartUI;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    // --- QUESTS SCREEN DATA ---------------------------------------------------
    // data storage of quests screen

    [System.Serializable]
    public class QuestsScreenData
    {
        // input
        public QuestsScreenViewStrategy viewStrategy = null;
        public string chapterTitleText = string.Empty;
        public GameObject characterAvatarPrefab = null;
        public Sprite facilityIcon = null;
        public string screenTitleKey = string.Empty;
        public bool resetAvatar = true;
        public string staffSpeechBubbleText = string.Empty;
        public UnityAction closeButtonAction = null;
        public ButtonUI2Data confirmChapterButtonData;
    }
}
