/*
 * Carries everything a quest task panel may show, the two button callbacks, and the view strategy
 * that decides which parts are visible.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class QuestsTaskPanelData
    {
        public int currentAmount;
        public QuestTaskIconController.IconType iconType;
        public UnityAction onPanelButtonClick;
        public UnityAction onTutorialButtonClick;
        public int requiredAmount;
        public Sprite taskIcon;
        public string taskTitle;
        public QuestsTaskPanelViewStrategy viewStrategy;
    }
}
