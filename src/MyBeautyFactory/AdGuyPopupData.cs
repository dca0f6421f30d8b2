/*
 * Plain model that AdGuyPopupDefaultStrategy copies onto the popup: two button callbacks, a
 * localization term, the reward sprite and two visibility flags.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{

    public class AdGuyPopupData
    {
        public UnityAction closeButtonAction, confirmButtonAction;
        public string subTextVersion;
        public Sprite rewardItem;
        public bool isConfirmTextActive, isPlayButtonImageActive;
    }
}
