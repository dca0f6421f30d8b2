/*
 * Builds the treasure chest popup flow from a BaseBoxModel. SetBoxData shows the closed chest and
 * caches the box rewards; when the opening animation finishes, the box is collected and the
 * summary screen replaces the popup. SetRewardData is a step-by-step path in which each click runs
 * the current reward's collect animation and asks the model for the next reward, moving to the
 * summary once none is left. Both paths build the summary from rewardsCache, and building it also
 * sends economy analytics events.
 */
using MyBeautyFactory;
using MyBeautyFactory.BoxOpening;
using UnityEngine;
using UnityEngine.Events;

public class TreasureChestScreenInitializer : MonoBehaviour
{
    [SerializeField] private TreasureChestScreenController treasurePopupController;

    /// <summary>
    /// Filled by SetBoxData. The summary reads this array, so SetBoxData must have run before any
    /// summary is built, or Length throws on null.
    /// </summary>
    private GiftReward[] rewardsCache;

    public void Open(BaseBoxModel boxModel)
    {
        // Open adds this counter step before SetBoxData; calling SetBoxData directly skips it.
        UIController.get.storageCounter.SetCounterStartAmount();
        SetBoxData(boxModel);
    }

    public void SetBoxData(BaseBoxModel boxModel)
    {
        // This first state has no button action, so tapping the screen only hides the tooltip; the
        // flow continues only through the animation-finished callback.
        var data = new TreasureChestScreenData
        {
            boxNameKey = boxModel.GetTopTitle(),
            viewStrategy = new TreasureChestScreenViewStrategy(),
            onOpenBoxAnimationFinished = delegate
            {
                // The order matters: the summary panel is shown before its reference is fetched
                // and initialised, and the popup is closed and the model notified only after that.
                boxModel.Collect();
                UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().Initialize(GetLootboxSummaryData(boxModel));
                UIManager.onClosePanel(UiPanel.TreasureChestPopUp);
                boxModel.NotifyClose();
            },
            openingInfoKey = boxModel.GetBottomBoxText(),
            isGiftShowed = false,

        };
        treasurePopupController.Initialize(data);
        // Taken when the chest is set up; the summary reads this array, not the model.
        rewardsCache = boxModel.Rewards.ToArray();

    }

    public void SetRewardData(BaseBoxModel boxModel)
    {
        // The chain ends only when GetReward returns null. Each click runs the current reward's
        // collect animation and calls this method again; for example, two rewards give two gift
        // screens and then the summary on the third call.
        GiftReward reward = boxModel.GetReward();
        if (reward != null)
        {
            // Unlike the closed-chest state, this state shows the gift icon and uses the item text
            // for the info line.
            var data = new TreasureChestScreenData
            {
                boxNameKey = boxModel.GetTopTitle(),
                viewStrategy = new TreasureChestScreenViewStrategy(),
                onScreenButtonClicked = delegate
                {
                    reward.RunCollectAnimation();
                    SetRewardData(boxModel);
                },
                openingInfoKey = boxModel.GetBottomItemText(),
                isGiftShowed = true,
                giftIconSprite = reward.GetSprite(),
                giftAmount = reward.amount,
                giftNameKey = reward.GetName(),
            };

            treasurePopupController.Initialize(data);
        }
        else
        {
            // Follows the same closing steps as the animation-finished callback in SetBoxData, but
            // without Collect.
            UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen)
                .GetComponent<LootboxSummaryScreenController>()
                .Initialize(GetLootboxSummaryData(boxModel));

            UIManager.onClosePanel(UiPanel.TreasureChestPopUp);
            boxModel.NotifyClose();
        }
    }

    /// <summary>
    /// The subtitle is off, and the collect button's action finds the summary panel when it is
    /// clicked.
    /// </summary>
    private LootboxSummaryScreenData GetLootboxSummaryData(BaseBoxModel boxModel)
    {
        return new LootboxSummaryScreenData()
        {
            viewStrategy = new LootboxSummaryScreenViewStrategy(),
            rewardsTitle = boxModel.GetBoxNameTerm(boxModel.GetBoxType()),
            isRewardSubtitleActive = false,
            collectButtonData = new ButtonUI2Data()
            {
                onClick = GetCollectButtonData()
            },
            rewardsData = GetSummaryRewardsData()
        };
    }

    private LootboxRewardSlotData[] GetSummaryRewardsData()
    {
        // Creates one slot per cached reward, in the same order, with id equal to its index.
        LootboxRewardSlotData[] slotData = new LootboxRewardSlotData[rewardsCache.Length];

        for (int i = 0; i < rewardsCache.Length; i++)
        {
            int id = i;
            slotData[i] = new LootboxRewardSlotData();

            slotData[i].id = id;
            slotData[i].amount = rewardsCache[i].amount;
            slotData[i].giftRewardType = rewardsCache[i].rewardType;

            if (rewardsCache[i].rewardType == GiftRewardType.Diamond)
            {
                slotData[i].viewStrategy = new DiamondLootboxRewardSlotViewStrategy();
                slotData[i].onPointerDown = delegate{ 
                    // The tooltip is built at tap time, so it uses the main canvas scale as it is
                    // at that moment.
                    var data = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription,
                    };
                    ToolTipController.Instance.ShowToolTip(data);
                };
            }
            else if (rewardsCache[i].rewardType == GiftRewardType.Coin)
            {
                slotData[i].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
                slotData[i].onPointerDown = delegate
                {
                    var data = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription,
                    };
                    ToolTipController.Instance.ShowToolTip(data);
                };
            }
            else
            {
                // Only item rewards get an icon and a medicine reference; diamond and coin slots
                // leave both unset.
                slotData[i].viewStrategy = new ItemLootboxRewardSlotViewStrategy();
                slotData[i].rewardIcon = rewardsCache[i].GetSprite();
                slotData[i].medicineRef = rewardsCache[i].GetRewardMedicineRef();

                // Copied into a local declared inside the loop so each slot's tooltip delegate
                // keeps its own medicine.
                MedicineRef medicine = slotData[i].medicineRef;
                slotData[i].onPointerDown = delegate
                {
                    var data = ToolTipController.Instance.GetProperToolTip(medicine);
                    ToolTipController.Instance.ShowToolTip(data);
                };
            }
            GiftReward reward = rewardsCache[i];
            // Analytics fire each time the summary is built, not on collect. Enhanced medicine
            // rewards are reported by medicine name and vouchers under the fixed name voucher,
            // both with the source reward_treasure; other rewards send nothing.
            if (reward != null && reward.GetRewardMedicineRef() != null && reward.GetRewardMedicineRef().type == MedicineType.Enhanced)
            {
                AnalyticsController.instance.ReportEconomyEvent(
                                    EconomyItem.enhancement,
                                    ResourcesHolder.Get().GetMedicineInfos(reward.GetRewardMedicineRef()).name,
                                    reward.amount,
                                    TransactionVector.IN,
                                    EconomyCurrency.Reward,
                                    EconomySource.reward_treasure,
                                    0);
            }
            else if (rewardsCache[i].rewardType == GiftRewardType.Voucher)
            {
                AnalyticsController.instance.ReportEconomyEvent(
                                    EconomyItem.voucher,
                                    "voucher",
                                    reward.amount,
                                    TransactionVector.IN,
                                    EconomyCurrency.Reward,
                                    EconomySource.reward_treasure,
                                    0);
            }
        }
        return slotData;
    }

    private UnityAction GetCollectButtonData()
    {
        return delegate
        {
            // Looks up the summary panel again at click time rather than holding a reference to
            // it.
            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose();
        };
    }
}
