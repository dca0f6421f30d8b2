/*
 * Carries everything a popup strategy reads. Which fields matter depends on the strategy:
 * incomeHeader and incomeData matter only for income stations, relaxDescription only for relax
 * rooms, and buildingImage only for those two.
 */
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class LockedFeaturePopupData
    {
        public LockedFeaturePopupStrategy viewStrategy;

        public LockedFeature LockedFeatureType;
        public string ResourcePath;
        public int unlockLevel;
        public string confirmButtonText;

        public UnityAction onConfirmButtonAction;
        public UnityAction onExitButtonClick;

        public LockedFeatureResourceData[] resourceData;

        public string customTitleTerm;

        public string incomeHeader;
        public Sprite buildingImage;
        public Vector3 incomeData = Vector3.zero;
        public string relaxDescription;
    }
}
