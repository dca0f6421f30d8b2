/*
 * Singleton MonoBehaviour that turns ToolTipData into a shown tooltip. ShowToolTip takes the one
 * pooled widget from ToolTipPool and hooks HideToolTip to the main camera's double-finger swipe.
 * SetupToolTip then runs the strategy mapped to data.toolTipType and shows the widget last.
 * GetProperToolTip builds ToolTipData for a MedicineRef. Awake must have run before any show call,
 * because it sets the pool reference and the strategy table. The context-menu test methods build
 * sample data and go through the same path.
 */
using System;
using System.Collections.Generic;
using IsoEngine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    [RequireComponent(typeof(ToolTipPool))]
    public class ToolTipController : MonoBehaviour
    {
        /// <summary>
        /// Set by the first controller to wake; later copies destroy themselves in Awake.
        /// </summary>
        public static ToolTipController Instance;
        /// <summary>
        /// The widget now on screen, or null. HideToolTip checks it, so a second hide does nothing.
        /// </summary>
        private ToolTipBaseUI currentToolTip;
        
        private ToolTipPool toolTipPooler;
        
        /// <summary>
        /// One strategy object per ToolTipType. Types missing from this table fall back to
        /// NullToolTipStrategy in SetupToolTip.
        /// </summary>
        private Dictionary<ToolTipType, ToolTipStrategies> strategies;
        
         /// <summary>
         /// Inspector values read by the test methods below: currencyIcon by the production test,
         /// and iconOfFacility and showMissingTreatmentTooltip by the treatment test.
         /// </summary>
         [Header("Do testowania")] 
        [SerializeField] private Sprite iconOfWorker;
        [SerializeField] private Sprite iconOfChapter;
        [SerializeField] private Sprite iconOfFacility;
        [SerializeField] private Sprite currencyIcon;
        [SerializeField] private bool showMissingTreatmentTooltip;
        
        /// <summary>
        /// Null data is ignored. A show while another tooltip is open does not hide first; the pool
        /// returns the same widget, so it is simply reconfigured.
        /// </summary>
        public void ShowToolTip(ToolTipData data)
        {
            if (data != null)
            {
                // The pool hands back its single shared instance for any type and creates it on
                // first use.
                currentToolTip = toolTipPooler.GetToolTip(data.toolTipType);
                if (currentToolTip != null)
                {
                    // The handler is removed before being added, so it is registered only once
                    // even after repeated shows without a hide.
                    ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= HideToolTip;
                    ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe += HideToolTip;
                    SetupToolTip(data);
                }
            }
        }
        /// <summary>
        /// Unhooks the swipe handler, hides the widget and clears currentToolTip.
        /// </summary>
        public void HideToolTip()
        {
            if (currentToolTip != null)
            {
                ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= HideToolTip;
                currentToolTip.HideTooltip();
                currentToolTip = null;
            }
        }
        /// <summary>
        /// Builds tooltip data for a medicine, or returns null for a null reference. The switch
        /// picks the tooltip type and its description source. Title, production time and storage
        /// count are then filled for every type.
        /// </summary>
        public ToolTipData GetProperToolTip(MedicineRef medicine)
        {
            if (medicine == null)
            {
                return null;
            }
            // The main canvas's local scale is captured now and later passed to the widget by the
            // base strategy.
            var returnData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale);
                
            switch (medicine.type)
            {
                case MedicineType.Special:
                    returnData.toolTipType = ToolTipType.SpecialItemDescription;
                    returnData.SpecialItemSourceKey = ResourcesHolder.Get().GetMedicineInfos(medicine).SpecialItemKeyForGiftRewardScreen;
                    returnData.ItemAmountInStorage = GameState.Get().GetCureCount(medicine);
                    break;
                case MedicineType.BasePlant:
                    returnData.toolTipType = ToolTipType.PlantItemDescription;
                    // The plant's shop title goes into SpecialItemSourceKey.
                    // MedicineInfoToolTipStrategy reads it when PlantSourceKey is null, which it
                    // is here.
                    returnData.SpecialItemSourceKey = ResourcesHolder.Get().GetMedicineInfos(medicine).producedIn.ShopTitle;
                    break;
                case MedicineType.BaseElixir:
                    returnData.toolTipType = ToolTipType.BaseElixirDescription;
                    break;
                case MedicineType.Enhanced:
                    returnData.toolTipType = ToolTipType.EnhancementDescription;
                    break;
                // Any other medicine type becomes a plain medicine description sourced from the
                // shop title of the building that produces it.
                default:
                    returnData.toolTipType = ToolTipType.MedicineDescription;
                    returnData.MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(medicine).producedIn.ShopTitle;
                    break;
            }
            returnData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(medicine).Name;
            // ProductionTime is cast to int, dropping any fraction, before formatting.
            returnData.ItemProductionTimeText = SimpleUI.TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(medicine).ProductionTime);
            // Written for every type, which also repeats the Special case's value.
            returnData.ItemAmountInStorage = GameState.Get().GetCureCount(medicine);
            
            return returnData;
        }
        /// <summary>
        /// Only one controller should exist; a later copy destroys its own GameObject and leaves
        /// Instance pointing at the existing one.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            Instance = this;
            // RequireComponent guarantees a ToolTipPool on the same GameObject.
            toolTipPooler = GetComponent<ToolTipPool>();
            
            // MedicineInfoToolTipStrategy serves three types, and ClientCardTreamentDescription is
            // handled by RoomInfoToolTipStrategy.
            strategies = new Dictionary<ToolTipType, ToolTipStrategies>()
            {
                { ToolTipType.PlainTextDescription, new PlainTextToolTipStrategy() },
                { ToolTipType.SowingProductionDescription, new ProductionToolTipStrategy() },
                { ToolTipType.MedicineDescription, new MedicineInfoToolTipStrategy() },
                { ToolTipType.SpecialItemDescription, new SpecialItemToolTipStrategy() },
                { ToolTipType.BaseElixirDescription, new MedicineInfoToolTipStrategy() },
                { ToolTipType.PlantItemDescription, new MedicineInfoToolTipStrategy() },
                { ToolTipType.ClientCardTreamentDescription, new RoomInfoToolTipStrategy() },
                { ToolTipType.UnlockOnLevelDescription, new UnlockedOnLevelToolTipStrategy() },
                { ToolTipType.PrerequisiteDescription, new PrerequisiteToolTipStrategy() },
                { ToolTipType.ClientsInfoDescription, new ClientToolTipStrategy() },
                { ToolTipType.TreatmentTypeDescription, new TreatmentToolTipStrategy() },
                { ToolTipType.EnhancementDescription, new EnhancementToolTipStrategy() },
            };
        }
        /// <summary>
        /// Runs the strategy for data.toolTipType on currentToolTip, then shows the widget, so
        /// content is in place before it appears. Callers must have set currentToolTip first.
        /// </summary>
        private void SetupToolTip(ToolTipData data)
        {
            ToolTipStrategies strategy;
            // On a missing key, TryGetValue leaves strategy null, which selects the fallback
            // branch.
            strategies.TryGetValue(data.toolTipType, out strategy);
            if (strategy != null)
            {
                strategy.SetupToolTip(currentToolTip,data);
            }
            else
            {
                // The fallback only performs the base reset, size and scale, then logs an error;
                // the tooltip still shows, without content.
                strategy = new NullToolTipStrategy();
                strategy.SetupToolTip(currentToolTip,data);
                Debug.LogError("Null Tool Tip Has been setup");
            }
            currentToolTip.ShowToolTip(data);
        }
        //test Methods
        [ContextMenu("Test Plain Text Tooltip")]
        public void TestPlainTextToolTip()
        {
            // Each test hides first, so the previous tooltip is unhooked before the new one is
            // shown.
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.PlainTextDescription,
                ToolTipTitleKey =  "AWESOME_BOX",
                LongTextDescriptionKey = "BULDING_REQUIREMENTS_INFO",
            };

            ShowToolTip(testData);
        }
        [ContextMenu("Test Medicine ToolTip")]
        public void TestMedicineToolTip()
        {
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.MedicineDescription,
                ToolTipTitleKey = "AWESOME_BOX",
                MedicineSourceKey = "INFO_DESCRIPTIONS/NOSE_DOCTOR_LONG",
                ItemProductionTimeText = UIController.GetFormattedShortTime(33333),
                ItemAmountInStorage = 66,
            };
            ShowToolTip(testData);
        }
        [ContextMenu("Test Production ToolTip")]
        public void TestProductionToolTip()
        {
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.SowingProductionDescription,
                ToolTipTitleKey = "AWESOME_BOX",
                SowingItemProductionCost = 69,
                ItemAmountInStorage = 111,
                ItemProductionTimeText = UIController.GetFormattedShortTime(2222),
                CurrencyImage = currencyIcon,
            };
            ShowToolTip(testData);
        }
        [ContextMenu("Tool ToolTip")]
        public void TestSpecialItemToolTip()
        {
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.SpecialItemDescription,
                ToolTipTitleKey = "AWESOME_BOX",
                SpecialItemSourceKey = "INFO_DESCRIPTIONS / NOSE_DOCTOR_LONG",
                ItemAmountInStorage = 66,
            };
            ShowToolTip(testData);
        }
        
        [ContextMenu("Client ToolTip")]
        public void TestClientToolTip()
        {
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.ClientsInfoDescription,
                ToolTipTitleKey = "AWESOME_BOX",
                ExpReward = 100,
                CoinReward = 200,
            };
            // Integer Random.Range excludes its upper bound, so the max is 0 to 2, and stars
            // appear only when it is 2.
            testData.ClientTreatmentMaxAmount = UnityEngine.Random.Range(0, 3);
            // Gives 0 up to max minus 1; with a max of 0, Range(0, 0) returns 0.
            testData.ClientCurrentTreatmentDoneAmount = UnityEngine.Random.Range(0, testData.ClientTreatmentMaxAmount);
            
            // One to five rows.
            int listSize =  UnityEngine.Random.Range(1,6);
            var medicines = ResourcesHolder.Get().EnumerateKnownMedicines();
            testData.clientToolTipData = new List<ClientToolTipItemData>();
            for (int i = 0; i < listSize; i++)
            {
                testData.clientToolTipData.Add(new ClientToolTipItemData()
                {
                    possessAmountOfPrerequisite = UnityEngine.Random.Range(1,10),
                    requiredAmountOfPrerequisite = UnityEngine.Random.Range(1,10)
                });
                int medicineIndex = UnityEngine.Random.Range(0, medicines.Count - 1);
                testData.clientToolTipData[i].iconSprite = ResourcesHolder.Get().GetSpriteForCure(medicines[medicineIndex].GetMedicineRef());
            }
            // More than three rows selects the big layout. For example, 4 rows gives Big and 3
            // rows gives Normal.
            if (listSize > 3)
            {
                testData.tooltipSize = ToolTipSize.Big;
            }
            else
            {
                testData.tooltipSize = ToolTipSize.Normal;
            }
            ShowToolTip(testData);
        }
        [ContextMenu("Treatment ToolTip")]
        public void TestTreatmentToolTip()
        {
            HideToolTip();
            var testData = new ToolTipData((UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>()).localScale)
            {
                toolTipType = ToolTipType.TreatmentTypeDescription,
                ToolTipTitleKey = "AWESOME_BOX",
                ExpReward = 100,
                CoinReward = 200,
            };
            // With the flag set, treatmentToolTipData stays null, so TreatmentToolTipStrategy
            // takes its missing-treatment branch and shows iconOfFacility.
            if (!showMissingTreatmentTooltip)
            {
                int listSize =  UnityEngine.Random.Range(1,6);
                var medicines = ResourcesHolder.Get().EnumerateKnownMedicines();
                testData.treatmentToolTipData = new List<TreatmentToolTipItemData>();
                for (int i = 0; i < listSize; i++)
                {
                    testData.treatmentToolTipData.Add(new TreatmentToolTipItemData()
                    {
                        possessAmountOfPrerequisite = UnityEngine.Random.Range(1,10),
                        requiredAmountOfPrerequisite = UnityEngine.Random.Range(1,10)
                    });
                    int medicineIndex = UnityEngine.Random.Range(0, medicines.Count - 1);
                    testData.treatmentToolTipData[i].iconSprite = ResourcesHolder.Get().GetSpriteForCure(medicines[medicineIndex].GetMedicineRef());
                }
                if (listSize > 3)
                {
                    testData.tooltipSize = ToolTipSize.Big;
                }
                else
                {
                    testData.tooltipSize = ToolTipSize.Normal;
                }
            }

            else
            {
                testData.missingTreatmentIcon = iconOfFacility;
                testData.tooltipSize = ToolTipSize.Normal;
            }
            ShowToolTip(testData);
        }
    }
}
