/*
 * Plain container read by the portrait view strategies; viewStrategy selects which strategy fills
 * the panel.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServiceCustomerPortraitData
    {
        public ServiceCustomerPortraitViewStrategy viewStrategy;
        public HospitalCharacterInfo customerInfo;
        public GameObject customerAvatarPrefab;
        public CustomerAvatarData customerAvatarData;
        public CosmeticReadyIndicatorType cosmeticReadyIndicatorType;
        public bool isClientDoneTreatingIndicatorActive;
        public bool isClientInTreatment;
        public bool isTmerObjectActive;
        public int servicesDone;
        public int totalServicesCount;
        public int coinsAmount;
        public int expAmount;
        /// <summary>
        /// Defaults to true so that the basic strategy shows rewards unless a caller turns them
        /// off.
        /// </summary>
        public bool isRewardInfoActive = true;
    }
}
