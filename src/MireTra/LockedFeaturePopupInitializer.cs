/*
 * Builds the data for the locked-feature popup and hands it to the controller. Initialize chooses
 * a strategy by feature, looks up the art path, turns the needed resources into slot data with
 * separators, and copies relax or income shop info. It also picks the confirm action: close when
 * not ready, run the given action when every resource is owned, or redirect to the diamond shop or
 * the missing-resources popup. IsMissingResources sets isCurrencyMissing and fills medsMissing as
 * side effects, so both are reset at the start of each Initialize. Each call also raises a story
 * interact event tagged with the feature name.
 */
using System.Collections.Generic;
using Hospital;
using Hospital.Story.Actions;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class LockedFeaturePopupInitializer : MonoBehaviour
    {
        [SerializeField] private LockedFeaturePopupController popupController = default;

        /// <summary>
        /// Text of the separator slot placed between resource entries. Separator slots carry no
        /// image.
        /// </summary>
        private string signBetweenResources = " +";

        /// <summary>
        /// Art prefab path per feature; income stations and relax rooms share one path. Initialize
        /// indexes this directly, so a feature without an entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<LockedFeature, string> resourcePathMap = new Dictionary<LockedFeature, string>
        {
            { LockedFeature.beautique, "LockedFeatureGameObjects/Beautique_Art" },
            { LockedFeature.clayZone, "LockedFeatureGameObjects/Clay_zone_Art" },
            { LockedFeature.cosmeticStore, "LockedFeatureGameObjects/Cosmetic_store_Art" },
            { LockedFeature.globalEvent, "LockedFeatureGameObjects/Global_event_Art" },
            { LockedFeature.saltZone, "LockedFeatureGameObjects/Salt_Zone_Art" },
            { LockedFeature.vip, "LockedFeatureGameObjects/Vips_art" },
            { LockedFeature.incomeStation, "LockedFeatureGameObjects/Income_and_relax_art" },
            { LockedFeature.relaxRoom, "LockedFeatureGameObjects/Income_and_relax_art" },
            { LockedFeature.orchard, "LockedFeatureGameObjects/Orchard_art" },
            { LockedFeature.bridge, "LockedFeatureGameObjects/Bridge_art" },
            { LockedFeature.university, "LockedFeatureGameObjects/University_art" },
            { LockedFeature.grandHotel, "LockedFeatureGameObjects/Hotel_art" },
            { LockedFeature.yogaBeach, "LockedFeatureGameObjects/Yoga_center_art" },
            { LockedFeature.concierge, "LockedFeatureGameObjects/Concierge_Art" }
        };
        
        private List<MedicineRef> toolsRequired ;
        private List<IMissingResource> medsMissing;

        /// <summary>
        /// Set by IsMissingResources and read right afterwards by GetOnConfirmAction to choose
        /// between the diamond shop and the missing-resources popup.
        /// </summary>
        private bool isCurrencyMissing = false;
        
        public Data additionalData;
        
        /// <summary>
        /// Each constructor sets only one field and leaves the other at its default: a null tag, or
        /// the default enum value.
        /// </summary>
        public class Data
        {
            public readonly string RotatableTag;
            public readonly LockedFeature LockedFeature;
            public Data(string RotatableTag)
            {
                this.RotatableTag = RotatableTag;
            }
            public Data(LockedFeature LockedFeature)
            {
                this.LockedFeature = LockedFeature;
            }
        }

        /// <summary>
        /// For relaxRoom, relaxInfo must be non-null, and for incomeStation, incomeInfo must be.
        /// When isReadyToUnlock is true and nothing is missing, onConfirmAction becomes the confirm
        /// action as given.
        /// </summary>
        public void Initialize(LockedFeature lockedFeature, int unlockLevel, UnityAction onConfirmAction = null, bool isReadyToUnlock = false, NeededResource[] resources = null, Hospital.ResourceSpawnerDecorationInfo incomeInfo = null, HospitalRoomInfo relaxInfo = null, Data additionalData = null)
        {
            this.additionalData = additionalData;
            
            medsMissing = new List<IMissingResource>();
            isCurrencyMissing = false;
            
            var lockedFeaturePopupData = new LockedFeaturePopupData
            {
                viewStrategy = GetProperStrategy(lockedFeature),
                LockedFeatureType = lockedFeature,
                unlockLevel = unlockLevel, 
                onExitButtonClick = () => Exit(),
                ResourcePath = resourcePathMap[lockedFeature]
            };

            // Slot data is always built, but the view gets it only when the feature is ready to
            // unlock.
            var lockedFeatureResources = GetResourceData(resources);

            if (isReadyToUnlock)
            {
                // When not ready, resourceData stays null, so the popup hides its resource panel.
                lockedFeaturePopupData.resourceData = lockedFeatureResources;   
            }

            if (lockedFeature == LockedFeature.relaxRoom)
            {
                lockedFeaturePopupData.buildingImage = relaxInfo.ShopImage;
                lockedFeaturePopupData.customTitleTerm = relaxInfo.ShopTitle;
                lockedFeaturePopupData.relaxDescription = relaxInfo.ShopDescription;
            }
            
            if (lockedFeature == LockedFeature.incomeStation)
            {
                lockedFeaturePopupData.buildingImage = incomeInfo.ShopImage;
                lockedFeaturePopupData.customTitleTerm = incomeInfo.ShopTitle;
                lockedFeaturePopupData.incomeHeader = incomeInfo.ShopDescription;
                // Packs the shop values into one Vector3 for the popup: maxCollectables as x,
                // intervalCollectables as y, and bonusSpawnPercentage as z.
                lockedFeaturePopupData.incomeData = new Vector3(incomeInfo.maxCollectables, incomeInfo.intervalCollectables, incomeInfo.bonusSpawnPercentage);
            }
            
            // The confirm action is stored before the data goes to the controller, since the
            // strategy reads onConfirmButtonAction when it fills the view.
            lockedFeaturePopupData.onConfirmButtonAction = GetOnConfirmAction(lockedFeatureResources, resources, onConfirmAction, isReadyToUnlock);
            popupController.Initialize(lockedFeaturePopupData);
            
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.INTERACT, StoryAction.StoryActionSubject.LOCKED_FEATURE, Amount: 1, Tag: lockedFeature.ToString()));
        }

        /// <summary>
        /// Relax rooms and income stations get their own strategies; every other feature uses the
        /// static strategy.
        /// </summary>
        private LockedFeaturePopupStrategy GetProperStrategy(LockedFeature lockedFeature)
        {
            switch (lockedFeature)
            {
                case LockedFeature.relaxRoom:
                    return new LockedFeatureRelaxPopupStrategy();
                case LockedFeature.incomeStation:
                    return new LockedFeatureIncomePopupStrategy();
                
                default:
                    return new LockedFeatureStaticsPopupStrategy();
            }
        }

        /// <summary>
        /// Example: coin 100, then medicine 3, then diamonds 0 gives the slots "100" (coin sprite),
        /// " +" (no image) and "x3" (medicine sprite). The diamond entry is skipped because its
        /// amount is zero. Null input gives an empty array.
        /// </summary>
        private LockedFeatureResourceData[] GetResourceData(NeededResource[] neededResource)
        {
            var amountAndImageList = new List<LockedFeatureResourceData>();
            
            if (neededResource != null)
            {   
                for (int i = 0; i < neededResource.Length; i++)
                {
                    if (neededResource[i].amount > 0)
                    {
                        amountAndImageList.Add(new LockedFeatureResourceData(new LockedFeatureItemStrategy(),neededResource[i].resourceType == ResourceType.Medicine ? $"x{neededResource[i].amount.ToString()}" : neededResource[i].amount.ToString(), GetResourceImage(neededResource[i])));
                        // A separator follows each kept entry except the one at the last array
                        // index.
                        if(i != neededResource.Length - 1)
                            amountAndImageList.Add(new LockedFeatureResourceData(new LockedFeatureItemStrategy(),signBetweenResources, default));
                    }
                }
            }

            return amountAndImageList.ToArray();
        }

        /// <summary>
        /// The decision is made once, at Initialize time, from the amounts owned then. The click
        /// does not re-check whether the player can afford the unlock.
        /// </summary>
        private UnityAction GetOnConfirmAction(LockedFeatureResourceData[] lockedFeatureResourceData, NeededResource[] resources, UnityAction onDefaultAction, bool isReadyToUnlock)
        {
            var onDefaultEvent = onDefaultAction;
            UnityAction action;

            if (isReadyToUnlock)
            {
                //Check if player can start construction, if not then redirect to notEnoughResources or to shop
                if (IsMissingResources(resources))
                {
                    if (isCurrencyMissing)
                    {
                        action = () =>
                        {
                            //Open IAP shop
                            IAPShopUI purchasePopup = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                            // Opens the diamonds section of the shop panel and closes the
                            // locked-feature panel.
                            purchasePopup.Open(IAPShopSection.sectionDiamonds, null, true);
                            UIManager.onShowPanel(UiPanel.IAPShopPopup);
                            Exit();
                        };
                    }
                    else
                    {
                        action = () =>
                        {
                            //Open NotEnoughResources window
                            NotEnoughResourcesInitializer popup = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                            // The missing list is computed when the button is clicked. If that
                            // popup later calls back, the original unlock action runs and the
                            // locked-feature panel is closed.
                            popup.Open(GetMissingResources(resources), false, () =>
                            {
                                onDefaultAction.Invoke();
                                Exit();
                            }, null, null);
                            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                            Exit();
                        };
                    }
                }
                else
                {
                    // Nothing is missing, so confirm runs the caller's action directly, which may
                    // be null.
                    action = onDefaultEvent;
                }
            }
            else
            {
                // Not ready to unlock: confirm only closes the panel.
                action = () =>
                {
                    Exit();
                };  
            }

            return action;
        }
        
        private bool IsMissingResources(NeededResource[] neededResources)
        {
            // Null or empty input counts as nothing missing.
            if (neededResources == null || neededResources.Length == 0)
                return false;
            
            bool isMissing = false;

            // The loop stops at the first short resource, so the result and isCurrencyMissing
            // describe that entry. Resource types outside the three cases leave isMissing false.
            foreach (NeededResource resource in neededResources)
            {
                switch (resource.resourceType)
                {
                    case ResourceType.Coin:
                        isMissing = GameState.Get().CoinAmount < resource.amount;
                        break;
                    case ResourceType.Diamonds:
                        // Sets the currency flag only when diamonds are short. Example: needing 10
                        // diamonds while owning 5 ends the loop with both flags true, which leads
                        // to the shop.
                        isCurrencyMissing = isMissing = GameState.Get().DiamondAmount < resource.amount;
                        break;
                    case ResourceType.Medicine:
                        isMissing = GameState.Get().GetCureCount(resource.medicine) < resource.amount;
                        medsMissing.Add(new MissingMedicine
                            (ResourcesHolder.Get().GetMedicineInfos(resource.medicine), 
                                 resource.amount - GameState.Get().GetCureCount(resource.medicine),
                                 MissingResoucesCategory.UpgradeStorage.ToString(), string.Empty));
                        break;
                }

                if (isMissing)
                    break;
            }

            return isMissing;
        }

        /// <summary>
        /// Unlike IsMissingResources, this checks every entry and skips diamonds entirely. Example:
        /// needing 300 coins while owning 120 adds a MissingCoin of 180.
        /// </summary>
        private List<IMissingResource> GetMissingResources(NeededResource[] neededResources)
        {
            List<IMissingResource> resources = new List<IMissingResource>();
            foreach (NeededResource resource in neededResources)
            {
                switch (resource.resourceType)
                {
                    case ResourceType.Coin:
                        if (GameState.Get().CoinAmount < resource.amount)
                        {
                            resources.Add(new MissingCoin(resource.amount - GameState.Get().CoinAmount, MissingResoucesCategory.Building.ToString(), string.Empty));
                        }
                        break;
                    case ResourceType.Diamonds:
                        break;
                    case ResourceType.Medicine:
                        
                        if (GameState.Get().GetCureCount(resource.medicine) < resource.amount)
                        {
                            resources.Add(new MissingMedicine
                            (ResourcesHolder.Get().GetMedicineInfos(resource.medicine), 
                                resource.amount - GameState.Get().GetCureCount(resource.medicine),
                               MissingResoucesCategory.UpgradeStorage.ToString(), string.Empty));
                        }
                        
                        break;
                }
            }

            return resources;
        }
        
        private Sprite GetResourceImage(NeededResource resource)
        {
            switch (resource.resourceType)
            {
                case ResourceType.Coin:
                    return ResourcesHolder.Get().coinSprite;
                case ResourceType.Diamonds:
                    return ResourcesHolder.Get().diamondSprite;
                case ResourceType.Medicine:
                    // The medicine sprite is indexed by the medicine's type as an int, then by its
                    // id.
                    return ResourcesHolder.Get().medicines.cures[((int)resource.medicine.type)].medicines[resource.medicine.id].image;
                // Unlisted resource types fall back to the coin sprite.
                default: 
                    return ResourcesHolder.Get().coinSprite;
            }
        }

        public void Exit()
        {
            UIManager.onClosePanel(UiPanel.LockedFeature);
        }
    }
}
