/*
 * Draws the locked-feature popup. Strategies call its setters to pick a background, title, unlock
 * text, description blocks, building miniature, resource slots, and confirm and exit actions, and
 * to load the feature art. Several setters compare an unlock level with GameState's actualLevel: a
 * negative level means coming soon, a level above the player's means locked, and anything else
 * counts as reached. Art loaded from resources is kept in resourceImageObject. It is handed back
 * to the ResourceManager when the LockedFeature panel closes, which the popup learns through the
 * static UIComponent.OnClosed event it subscribes to in OnEnable.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class LockedFeaturePopup : MonoBehaviour
    {
        [SerializeField] private Localize title;
        [SerializeField] private LockedFeatureTitleDataBase titleDataBase;
        
        /// <summary>
        /// unlockLocalize shows one of three terms chosen in SetUnlockLevel. Only the "unlock at"
        /// term gets a value, written into the parameter named by unlockLevelParameterName.
        /// </summary>
        [SerializeField] private Localize unlockLocalize;
        [SerializeField] private LocalizationParamsManager unlockLevelParameterManager;
        [SerializeField] private string unlockLevelParameterName;
        [SerializeField][TermsPopup] private string UnlockAtKey;
        [SerializeField][TermsPopup] private string comingSoonKey;
        [SerializeField][TermsPopup] private string unlockNowKey;
        /// <summary>
        /// The ok, go and free terms are the three confirm labels that SetConfirmLocalize chooses
        /// between.
        /// </summary>
        [SerializeField][TermsPopup] private string confirmOkKey;
        [SerializeField][TermsPopup] private string confirmGoKey;
        [SerializeField][TermsPopup] private string confirmFreeKey;

        [SerializeField] private GameObject backgroundWrapper;
        [SerializeField] private GameObject bridgeBackground;
        
        [SerializeField] private Localize descriptionText;
        [SerializeField] private GameObject description;
        /// <summary>
        /// Parent for the loaded art of every feature except the bridge; bridge art is parented to
        /// bridgeBackground instead.
        /// </summary>
        [SerializeField] private Transform artMask;

        [SerializeField] private ButtonUI2 exitButton;
        [SerializeField] private ButtonUI2 confirmButton;
        [SerializeField] private Localize confirmButtonLocalize;

        [SerializeField] private GameObject resourcePanel;
        [SerializeField] private Image resourcePanelGlow;
        [SerializeField] private LockedFeatureSlotManager slotManager;
        [SerializeField] private GameObject buildingMiniature;
        
        [SerializeField] private GameObject relaxDescription;
        [SerializeField] private Localize relaxDescriptionLocalization;

        [SerializeField] private GameObject incomeDescription;
        [SerializeField] private Localize incomeHeader;
        [SerializeField] private TMPro.TextMeshProUGUI incomeAmount;
        [SerializeField] private TMPro.TextMeshProUGUI incomeTime;
        [SerializeField] private TMPro.TextMeshProUGUI incomeChance;
        [SerializeField] private LocalizationParamsManager localizationParams;
        
        /// <summary>
        /// Instance created by the async load in SetImageFromResources. It stays null until a load
        /// completes, and it is overwritten by each later load.
        /// </summary>
        private GameObject resourceImageObject;

        public ButtonUI2 GetConfirmButton()
        {
            return confirmButton;
        }

        private void OnEnable()
        {
            // Removing the handler before adding it keeps a single subscription when the object is
            // enabled again, for example after being disabled and re-enabled.
            UIComponent.OnClosed -= UIComponent_OnClosed;
            UIComponent.OnClosed += UIComponent_OnClosed;
        }

        private void UIComponent_OnClosed(UiPanel uiPanelType)
        {
            // Close events for other panels are ignored. After handling its own close, the handler
            // unsubscribes, so it stays silent until the next OnEnable.
            if (uiPanelType == UiPanel.LockedFeature)
            {
                ResourceManager.Instance.UnassignResource(ResourceManager.AssetToUnload.UI_TEXTURE, resourceImageObject);
                UIComponent.OnClosed -= UIComponent_OnClosed;
            }
        }

        private void OnDestroy()
        {
            // OnClosed is static, so without this the event would keep calling into a destroyed
            // popup.
            UIComponent.OnClosed -= UIComponent_OnClosed;
        }

        public void SetTitle(LockedFeature lockedFeature, string customTerm = null)
        {
            // A non-empty custom term wins and is assigned directly. A null or empty one falls
            // back to the database key for the feature.
            if (string.IsNullOrEmpty(customTerm))
            {
                title.SetTerm(titleDataBase.GetTitleKey(lockedFeature));
            }
            else
            {
                title.Term = customTerm;
            }
        }
        
        public void SetProperBackgroundActive(LockedFeature lockedFeature)
        {
            // Exactly one of the two backgrounds is active: the bridge uses its own background,
            // and every other feature uses the wrapper.
            var isBridgeBackground = lockedFeature == LockedFeature.bridge;
            
            bridgeBackground.SetActive(isBridgeBackground);
            backgroundWrapper.SetActive(!isBridgeBackground);
        }

        /// <summary>
        /// Feature-based overload: looks the description key up in the title database. The string
        /// overload below assigns a raw term instead.
        /// </summary>
        public void SetDescription(LockedFeature lockedFeature)
        {
            descriptionText.SetTerm(titleDataBase.GetDescriptionKey(lockedFeature));
        }

        public void SetDescription(string term)
        {
            descriptionText.Term = term;
        }

        public void SetDescriptionActive(bool isActive)
        {
            description.SetActive(isActive);
        }

        /// <summary>
        /// Example with actualLevel 10: -1 gives the coming-soon term; 12 gives the "unlock at"
        /// term with its parameter set to "12"; 8 or 10 gives the unlock-now term.
        /// </summary>
        public void SetUnlockLevel(int unlockLevel)
        {
            if(unlockLevel < 0)
            {
                unlockLocalize.SetTerm(comingSoonKey);
            }
            else if (unlockLevel > GameState.Get().actualLevel)
            {
                unlockLocalize.SetTerm(UnlockAtKey);
                unlockLevelParameterManager.SetParameterValue(unlockLevelParameterName, unlockLevel.ToString());
            }
            else
            {
                unlockLocalize.SetTerm(unlockNowKey);
            }
        }
        
        /// <summary>
        /// Example with actualLevel 10: unlockLevel 12 or -1 shows ok without blinking; 8 with null
        /// or empty resources shows free and blinks; 8 with two resource entries shows go without
        /// blinking.
        /// </summary>
        public void SetConfirmLocalize(int unlockLevel, LockedFeatureResourceData[] resourceData)
        {
            if(unlockLevel < 0 || unlockLevel > GameState.Get().actualLevel)
            {
                confirmButtonLocalize.SetTerm(confirmOkKey);
                confirmButton.SetBlinking(false);
            }
            else if(resourceData == null || resourceData.Length <= 0)
            {
                confirmButtonLocalize.SetTerm(confirmFreeKey);
                confirmButton.SetBlinking(true);
            }
            else
            {
                confirmButtonLocalize.SetTerm(confirmGoKey);
                confirmButton.SetBlinking(false);
            }
        }
        
        public void SetExitButtonAction(UnityAction action)
        {
            exitButton.SetOnClickAction(action);
        }

        public void SetConfirmButtonAction(UnityAction action)
        {
            confirmButton.SetOnClickAction(action);
        }
        
        public void SetResourcesScroll(LockedFeatureResourceData[] resourceData)
        {
            // The scroll is cleared before anything else, so slots from an earlier opening never
            // remain, even when the new data is empty and the panel gets hidden.
            slotManager.ClearScroll();

            if (resourceData == null || resourceData.Length <= 0)
            {
                SetResourcePanelActive(false);
                return;
            }
            
            SetResourcePanelActive(true);
            
            // Slots are added in array order, so the separators placed between items by the
            // initializer show up between their icons.
            for (var i = 0; i < resourceData.Length; i++)
            {
                slotManager.AddView(resourceData[i]);   
            }
        }

        public void SetResourcePosition(LockedFeature lockedFeature)
        {
            // Requires a RectTransform on the resource panel. Income stations and relax rooms put
            // the panel at y -110, the bridge at y -45, and every other feature at the origin.
            var rectTransform = resourcePanel.GetComponent<RectTransform>();

            if (lockedFeature == LockedFeature.incomeStation || lockedFeature == LockedFeature.relaxRoom)
            {
                rectTransform.localPosition = new Vector3(0, -110, 0);   
            }
            else if (lockedFeature == LockedFeature.bridge)
            {
                rectTransform.localPosition = new Vector3(0, -45, 0);      
            }
            else
            {
                rectTransform.localPosition = Vector3.zero;
            }
        }
        
        public void SetResourcePanelActive(bool isActive)
        {
            resourcePanel.SetActive(isActive);
        }  
        
        public void SetBuildingMiniatureActive(bool isActive)
        {
            buildingMiniature.SetActive(isActive);
        }
        
        public void SetBuildingMiniature(Sprite sprite)
        {
            // Requires an Image component on the miniature object. It is fetched on every call.
            buildingMiniature.GetComponent<Image>().sprite = sprite;
        }
        
        public void SerBuildingMiniaturePosition(int unlockLevel)
        {
            var rectTransform = buildingMiniature.GetComponent<RectTransform>();
            
            // Example with actualLevel 10: unlockLevel 8 puts the miniature at x -220, and
            // unlockLevel 12 centres it at x 0. Both use y 65.
            if (unlockLevel <= GameState.Get().actualLevel)
            {
                rectTransform.localPosition = new Vector3(-220, 65, 0);
            }
            else
            {
                rectTransform.localPosition = new Vector3(0, 65, 0);
            }
        }

        /// <summary>
        /// Int overload shows the relax description only once the level is reached. Note that -1
        /// also counts as reached here, because only the comparison is made. The bool overload sets
        /// visibility directly and is the one ClearView uses.
        /// </summary>
        public void SetRelaxDescriptionActive(int unlockLevel)
        {
            if (unlockLevel <= GameState.Get().actualLevel)
            {
                relaxDescription.SetActive(true);
            }
            else
            {
                relaxDescription.SetActive(false);
            }
        }
        
        public void SetRelaxDescriptionActive(bool setActive)
        {
            relaxDescription.SetActive(setActive);
        }

        public void SetRelaxDescription(string description)
        {
            relaxDescriptionLocalization.Term = description;
        }
        
        /// <summary>
        /// Same level rule as the relax description: income stats show only once unlockLevel is at
        /// most actualLevel.
        /// </summary>
        public void SetIncomeDescriptionActive(int unlockLevel)
        {
            if (unlockLevel <= GameState.Get().actualLevel)
            {
                incomeDescription.SetActive(true);
            }
            else
            {
                incomeDescription.SetActive(false);
            }
        }
        
        public void SetIncomeDescriptionActive(bool setActive)
        {
            incomeDescription.SetActive(setActive);
        }
        
        /// <summary>
        /// Inverse of the income and relax rules: the general description shows only while the
        /// feature is still locked.
        /// </summary>
        public void SetDescriptionActive(int unlockLevel)
        {
            if (unlockLevel <= GameState.Get().actualLevel)
            {
                description.SetActive(false);
            }
            else
            {
                description.SetActive(true);
            }
        }

        /// <summary>
        /// x is the amount, y the interval and z the chance. Example (5, 30, 10): incomeAmount
        /// "5/", incomeTime "30 s" (" c" when the current language is Russian), and the CHANCE
        /// parameter "10".
        /// </summary>
        public void SetIncomeData(Vector3 data)
        {
            var isRussian = LocalizationManager.CurrentLanguage.Equals("Russian");
            var secondParam = isRussian ? " c" : " s";
            
            incomeAmount.text = $"{data.x}/";
            incomeTime.text = $"{data.y}{secondParam}";
            localizationParams.SetParameterValue("CHANCE", data.z.ToString());
        }

        public void SetIncomeHeader(string term)
        {
            incomeHeader.Term = term;
        }

        /// <summary>
        /// The glow is turned off only for income stations and relax rooms, matching the lower
        /// panel position SetResourcePosition gives them.
        /// </summary>
        public void SetResourcePanelGlowActive(LockedFeature lockedFeature)
        {
            if (lockedFeature == LockedFeature.incomeStation || lockedFeature == LockedFeature.relaxRoom)
            {
                resourcePanelGlow.enabled = false;
            }
            else
            {
                resourcePanelGlow.enabled = true;
            }
        }

        public void SetImageFromResources(string resourcePath, LockedFeature lockedFeature)
        {
            // The load is asynchronous, so the callback runs later. Non-bridge art goes under
            // artMask with a fixed scale and a slight z rotation; bridge art goes under
            // bridgeBackground at unit scale.
            if (lockedFeature != LockedFeature.bridge)
            {
                ResourceManager.Instance.GetInstantiatedGameObjectFromResourcesAsync(resourcePath, gameObject =>
                {
                    resourceImageObject = gameObject;
                    resourceImageObject.transform.SetParent(artMask);
                    // Zero offsets put the art's rect edges exactly on its anchors inside the new
                    // parent.
                    resourceImageObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    resourceImageObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    // Fixed scale of 0.98 by 1.4 and a 1-degree z rotation are applied after
                    // parenting, so they are local to artMask.
                    resourceImageObject.transform.localScale = new Vector3(0.98f, 1.4f, 0f);
                    resourceImageObject.transform.rotation = Quaternion.Euler(0f, 0f, 1f);
                });   
            }
            else
            {
                ResourceManager.Instance.GetInstantiatedGameObjectFromResourcesAsync(resourcePath, gameObject =>
                {
                    resourceImageObject = gameObject;
                    resourceImageObject.transform.SetParent(bridgeBackground.transform);
                    resourceImageObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    resourceImageObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    resourceImageObject.transform.localScale = new Vector3(1, 1, 1f);
                });   
            }
        }
    }
}
