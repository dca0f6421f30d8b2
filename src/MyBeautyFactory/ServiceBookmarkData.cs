/*
 * Plain data read by the bookmark view strategies. viewStrategy picks how the bookmark is drawn,
 * and each strategy reads only the fields it needs; for example, onClick is used only by the
 * locked strategy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceBookmarkData
    {
        public ServiceBookmarkViewStrategy viewStrategy;

        public bool isReady = false;
        public bool isOccupied = false;
        public bool isInProgress = false;
        public UnityAction<bool> onToggleAction;
        public UnityAction onClick;
        public bool isOn;
        public ToggleGroup toggleGroup;
        public bool isToggleInteractable = true;
        public int coinsAmount;
        public int expAmount;
        public Sprite serviceIcon;
    }
}
