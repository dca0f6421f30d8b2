/*
 * Plain data for the info panel, with viewStrategy picking which fields are shown. If a strategy
 * reads fields the caller left unset, both text terms fall back to "-" and the numbers to zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServiceInfoPanelData
    {
        public ServiceInfoPanelViewStrategy viewStrategy;
        public string facilityNameTerm = "-";
        public string treatmentInfoLeftTerm = "-";
        public ButtonUI2Data actionButtonData;
        public int requiredTimeSeconds = 0;
        public int coinsReward = 0;
        public int expReward = 0;
        public Sprite facilityImage;
        public List<ServiceRequiredMedicineData> requiredMedicines; 
    }
}
