/*
 * Builds and runs the box-opening flow for a box model. Open stores the collect callback, the box
 * and the bonus flag. SetBoxData then sorts the box into premium, concierge, story or plain loot
 * box, fills a BoxOpeningScreenData with the matching view strategy and callbacks, and caches the
 * rewards. When the opening animation finishes, the box is collected, the lootbox summary screen
 * opens with slots built from the cached rewards, and this popup closes. SetRewardData is a
 * separate path that shows one reward per tap until none remain, then opens the same summary.
 */
using UnityEngine.Events;
using UnityEngine;

using I2.Loc;

using Hospital;


namespace MyBeautyFactory.BoxOpening.UI
{
    public class BoxOpeningScreenInitializer : UIInitializer
    {
        [SerializeField] private BoxOpeningScreenController boxOpeningPopupController;
        [SerializeField] [TermsPopup] private string allTreatmentsCompletedKey = "-";

        /// <summary>
        /// Overwritten on each Open, so passing null clears the callback from an earlier opening;
        /// the summary's collect button runs it.
        /// </summary>
        private UnityAction onCollectClick;
        private BaseBoxModel boxModel;
        /// <summary>
        /// When set, the summary marks every slot except the last in reward order as a bonus gift
        /// and reverses the slot order.
        /// </summary>
        private bool _isBoxHasBonusGifts = false;
        /// <summary>
        /// Snapshot of the box's rewards, taken at the end of SetBoxData. SetRewardData does not
        /// refresh it, so its summary also uses the rewards cached by the last SetBoxData.
        /// </summary>
        private GiftReward[] rewardsCache;
        /// <summary>
        /// Reset to None by each SetBoxData and read after Collect. Any other value makes the
        /// collect button spawn the matching particle.
        /// </summary>
        private CosmeticReadyIndicatorType cosmeticsReadyIndicatorType;

        public void Open(BaseBoxModel boxModel, UnityAction onCollectClick = null, bool isBoxHasBonusGiftsReward = false)
        {
            UIController.get.storageCounter.SetCounterStartAmount();
            this.onCollectClick = onCollectClick;
            this.boxModel = boxModel;
            this._isBoxHasBonusGifts = isBoxHasBonusGiftsReward;

            SetBoxData(boxModel);
        }

        public void SetBoxData(BaseBoxModel boxModel)
        {
            cosmeticsReadyIndicatorType = CosmeticReadyIndicatorType.None;  

            // Service2 and Service3 are the premium types. Their rewards are tagged with the
            // MediumBox or BigBox economy source before this path collects them.
            if (boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.Service2)
            {
                boxModel.SetAllRewardsEconomySource(EconomySource.MediumBox);
            }
            else if (boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.Service3)
            {
                boxModel.SetAllRewardsEconomySource(EconomySource.BigBox);
            }

            // These defaults serve the chest strategy; the premium and concierge branches below
            // change fields.
            BoxOpeningScreenData data = new BoxOpeningScreenData()
            {
                boxNameKey = boxModel.GetTopTitle(),
                viewStrategy = new ChestBoxOpeningScreenViewStrategy(),
                onOpenBoxAnimationFinished = new UnityAction(() =>
                {
                    // Order on finish: collect, read the cosmetic indicator, show and initialize
                    // the summary, then close this popup and notify the model.
                    boxModel.Collect();

                    cosmeticsReadyIndicatorType = boxModel.GetCosmeticReadyIndicatoryType();

                    UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                    UIManager
                        .onGetPanelReference(UiPanel.LootboxSummaryScreen)
                        .GetComponent<LootboxSummaryScreenController>()
                        .Initialize(GetLootboxSummaryData(boxModel));
                    UIManager.onClosePanel(UiPanel.OpenBoxPopupNew);
                    boxModel.NotifyClose();
                }),
                openingInfoKey = boxModel.GetBottomBoxText()
            };
            // Picks one animation by box kind on tap, checking premium first. A concierge box
            // starts nothing here, because its animation is started by onBoxAppearedAction.
            data.onScreenButtonClicked = new UnityAction(() =>
            {
                BoxOpeningScreenUI screen = boxOpeningPopupController.GetPanel();
                if (IsPremiumBox(boxModel))
                {
                    screen.StartPremiumBoxAnimation();
                }
                else if (IsStoryChest(boxModel))
                {
                    screen.StartStoryBoxAnimation();
                }
                else if (!IsConciergeBox(boxModel))
                {
                    screen.StartLootBoxAnimation();
                }
            });

            if (IsPremiumBox(boxModel))
            {
                // Premium boxes first show the all-treatments-completed text. When the box
                // appears, the Service3 name replaces it and the opening info text is shown, for
                // Service2 as well as Service3.
                data.boxNameKey = ScriptLocalization.Get(allTreatmentsCompletedKey);
                data.isPremiumBox = true;
                data.onBoxAppearedAction = new UnityAction(() =>
                {
                    BoxOpeningScreenUI panel = boxOpeningPopupController.GetPanel();
                    panel.SetBoxName(ScriptLocalization.Get(boxModel.GetBoxNameTerm(BoxAssetsDatabase.BoxAssetsType.Service3)));
                    panel.SetOpeningInfoTextActive(true);
                });
            }
            else if (IsConciergeBox(boxModel))
            {
                // All three concierge tiers show the Tier1 name term.
                data.viewStrategy = new ConciergeBoxOpeningScreenViewStrategy();
                data.boxNameKey = ScriptLocalization.Get(boxModel.GetBoxNameTerm(BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier1));
                data.onBoxAppearedAction = new UnityAction(() =>
                {
                    BoxOpeningScreenUI panel = boxOpeningPopupController.GetPanel();
                    panel.StartConciergeBoxAnimation();
                });
            }

            // Story and premium boxes get no graphics data. The chest strategy reads null graphics
            // as a story box unless isPremiumBox is set.
            data.lootboxGfxData = IsStoryChest(boxModel) || IsPremiumBox(boxModel) ? null : new LootboxGfxData(boxModel.GetAssets());

            if (IsPremiumBox(boxModel))
            {
                // Premium boxes must be StandardBoxModel instances; any other model makes this
                // cast throw InvalidCastException.
                data.treatmentIcons = ((StandardBoxModel)boxModel).GetTreatmentIcons();
            }

            boxOpeningPopupController.Initialize(data);
            rewardsCache = boxModel.Rewards.ToArray();

        }

        /// <summary>
        /// Shows the next reward from GetReward. Each tap runs that reward's collect animation and
        /// calls this method again, so rewards appear one per tap until GetReward returns null.
        /// Then the summary opens and this popup closes.
        /// </summary>
        public void SetRewardData(BaseBoxModel boxModel)
        {
            GiftReward giftData = boxModel.GetReward();

            if (giftData != null)
            {
                BoxOpeningScreenData data = new BoxOpeningScreenData()
                {
                    boxNameKey = boxModel.GetTopTitle(),
                    viewStrategy = new GiftBoxOpeningScreenViewStrategy(),
                    onScreenButtonClicked = new UnityAction(() =>
                    {
                        giftData.RunCollectAnimation();
                        SetRewardData(boxModel);
                    }),
                    openingInfoKey = boxModel.GetBottomItemText(),
                    giftIconSprite = giftData.GetSprite(),
                    giftAmount = giftData.amount,
                    giftNameKey = giftData.GetName(),
                    lootboxGfxData = IsStoryChest(boxModel) ? null : new LootboxGfxData(boxModel.GetAssets())
                };

                if (IsPremiumBox(boxModel))
                {
                    // Premium boxes show the Service3 name instead of the top title.
                    data.boxNameKey = ScriptLocalization.Get(boxModel.GetBoxNameTerm(BoxAssetsDatabase.BoxAssetsType.Service3));
                }

                boxOpeningPopupController.Initialize(data);
            }
            else
            {

                // Same ending as the chest path's finish action, but without Collect and without
                // setting the cosmetic indicator.
                UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                UIManager
                    .onGetPanelReference(UiPanel.LootboxSummaryScreen)
                    .GetComponent<LootboxSummaryScreenController>()
                    .Initialize(GetLootboxSummaryData(boxModel));
                UIManager.onClosePanel(UiPanel.OpenBoxPopupNew);
                boxModel.NotifyClose();
            }
        }

        private bool IsStoryChest(BaseBoxModel boxModel)
        {
            // Both parts must hold: a Story type on a model that isn't a StandardBoxModel is not a
            // story chest.
            return boxModel is StandardBoxModel && boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.Story ? true : false;
        }

        private bool IsConciergeBox(BaseBoxModel boxModel)
        {
            return boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier1 ||
                boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier2 ||
                boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier3;
        }

        private bool IsPremiumBox(BaseBoxModel boxModel)
        {
            return boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.Service2 ||
                boxModel.GetBoxType() == BoxAssetsDatabase.BoxAssetsType.Service3;
        }

        private LootboxSummaryScreenData GetLootboxSummaryData(BaseBoxModel boxModel)
        {
            return new LootboxSummaryScreenData()
            {
                viewStrategy = new LootboxSummaryScreenViewStrategy(),
                isRewardSubtitleActive = false,
                rewardsTitle = boxModel.GetBoxNameTerm(boxModel.GetBoxType()),
                collectButtonData = new ButtonUI2Data()
                {
                    onClick = GetCollectButtonData()
                },
                rewardsData = GetSummaryRewardsData()
            };
        }

        private LootboxRewardSlotData[] GetSummaryRewardsData()
        {
            // One slot per cached reward; an empty cache yields an empty summary.
            LootboxRewardSlotData[] rewardsData = new LootboxRewardSlotData[rewardsCache.Length];

            for (int i = 0; i < rewardsCache.Length; i++)
            {
                rewardsData[i] = new LootboxRewardSlotData();
                // The id is the reward's original index and stays with the slot after any reversal
                // below.
                rewardsData[i].id = i;

                rewardsData[i].amount = rewardsCache[i].amount;
                rewardsData[i].giftRewardType = rewardsCache[i].rewardType;

                if (_isBoxHasBonusGifts)
                {
                    // Example: with the bonus flag and three rewards, slots 0 and 1 are bonus and
                    // slot 2 is not; the reversal later puts slot 2 first.
                    rewardsData[i].isBonusGift = i != rewardsCache.Length - 1;
                }

                if (rewardsCache[i].rewardType == GiftRewardType.Diamond)
                {
                    rewardsData[i].viewStrategy = new DiamondLootboxRewardSlotViewStrategy();
                    rewardsData[i].onPointerDown = new UnityAction(() =>
                    {
                        ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
                        {
                            toolTipType = ToolTipType.PlainTextDescription,
                            ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond,
                            LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription
                        };

                        ToolTipController.Instance.ShowToolTip(toolTipData);
                    });
                }
                else if (rewardsCache[i].rewardType == GiftRewardType.Coin)
                {
                    rewardsData[i].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
                    rewardsData[i].onPointerDown = new UnityAction(() =>
                    {
                        ToolTipData toolTipData = new ToolTipData(
                            UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
                        {
                            toolTipType = ToolTipType.PlainTextDescription,
                            ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                            LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription
                        };

                        ToolTipController.Instance.ShowToolTip(toolTipData);
                    });
                }
                else
                {
                    rewardsData[i].viewStrategy = new ItemLootboxRewardSlotViewStrategy();
                    rewardsData[i].rewardIcon = rewardsCache[i].GetSprite();
                    rewardsData[i].medicineRef = rewardsCache[i].GetRewardMedicineRef();
                    // Copied into a local so the tooltip shows this slot's medicine. The loop
                    // variable i is shared across iterations, so reading rewardsData[i] at click
                    // time would use the final value.
                    MedicineRef medicineCache = rewardsData[i].medicineRef;
                    rewardsData[i].onPointerDown = new UnityAction(() =>
                    {
                        ToolTipData toolTipData = ToolTipController.Instance.GetProperToolTip(medicineCache);
                        ToolTipController.Instance.ShowToolTip(toolTipData);
                    });
                }
                GiftReward giftReward = rewardsCache[i];
                // Enhanced medicine and voucher rewards are reported as incoming economy events
                // each time summary data is built.
                if (giftReward != null && giftReward.GetRewardMedicineRef() != null && giftReward.GetRewardMedicineRef().type == MedicineType.Enhanced)
                {
                    AnalyticsController.instance.ReportEconomyEvent(EconomyItem.enhancement, ResourcesHolder.Get().GetMedicineInfos(giftReward.GetRewardMedicineRef()).name, giftReward.amount,
                        TransactionVector.IN, EconomyCurrency.Reward, RewardHelper.GetProperEconomySource(boxModel.GetBoxType()), 0, TransactionVector.none);
                }
                else
                if (rewardsCache[i].rewardType == GiftRewardType.Voucher)
                {
                    AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher, "voucher", giftReward.amount,
                        TransactionVector.IN, EconomyCurrency.Reward, RewardHelper.GetProperEconomySource(boxModel.GetBoxType()), 0, TransactionVector.none);
                }
            }

            var listRv = new System.Collections.Generic.List<LootboxRewardSlotData>();
            listRv.AddRange(rewardsData);
            // Reversed only when there are at least two slots and the bonus flag is set.
            if (rewardsData.Length > 1 && _isBoxHasBonusGifts)
            {
                listRv.Reverse();
            }
            return listRv.ToArray();
        }

        /// <summary>
        /// The action reads onCollectClick and cosmeticsReadyIndicatorType when clicked, not when
        /// built, so it sees values set after the summary opened.
        /// </summary>
        private UnityAction GetCollectButtonData()
        {
            return new UnityAction(() =>
            {
                if (onCollectClick != null)
                {
                    onCollectClick();
                }

                if (cosmeticsReadyIndicatorType != CosmeticReadyIndicatorType.None)
                {
                    ReferenceHolder.Get(false).giftSystem.SpawnEnoughResourcesParticle(cosmeticsReadyIndicatorType);
                }
                UIManager
                    .onGetPanelReference(UiPanel.LootboxSummaryScreen)
                    .GetComponent<LootboxSummaryScreenController>().CollectAndClose();
            });
        }
    }
}
