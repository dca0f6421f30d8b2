/*
 * Shows a lootbox summary screen as a tutorial step, listing fixed diamond rewards chosen by the
 * step tag. PostShowStep opens the panel and initialises it with data from GetRewardSummaryData,
 * which builds one slot per reward through GetRewardsData. That method also calls Collect on each
 * reward while building, so rewards are collected when the screen is prepared rather than when its
 * button is pressed. The collect button advances the tutorial before asking the screen controller
 * to collect and close.
 */
using System.Collections.Generic;
using MyBeautyFactory;
using Hospital;
using UnityEngine.Events;

public class GiftSummaryStep : BaseTutorialStep
{
    protected override void SubscribeToCompleteNotification()
    {

    }
    
    protected override void PostShowStep()
    {
        // The panel is shown first so that its controller can then be fetched and initialised with
        // the reward data.
        UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
        UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>()
            .Initialize(GetRewardSummaryData());
    }
    
    private LootboxSummaryScreenData GetRewardSummaryData()
    {
        return new LootboxSummaryScreenData
        {
            viewStrategy = new LootboxSummaryScreenViewStrategy(),
            rewardsTitle = "GIFT_SYSTEM/BONUS_1",
            isRewardSubtitleActive = false,
            collectButtonData = new ButtonUI2Data
            {
                onClick = () =>
                {
                    // The tutorial advances first; the screen's own collect-and-close call runs
                    // after it.
                    currentStep.SetNextStep();
                    UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose(false);
                }
            },
            rewardsData = GetRewardsData()
        };
    }
    
    private List<GiftReward> GetRewards()
    {
        List<GiftReward> rewards = new List<GiftReward>();

        // Any tag other than these two produces an empty list, giving a summary with zero slots.
        switch(stepInfo.StepTag)
        {
            case StepTag.gift_summary:
                rewards.Add(new GiftRewardDiamond(15));
                break;
            case StepTag.magazine_reward:
                rewards.Add(new GiftRewardDiamond(5));
                break;
        }
        
        return rewards;
    }
    
    private LootboxRewardSlotData[] GetRewardsData()
    {
        List<GiftReward> rewards = GetRewards();
        LootboxRewardSlotData[] rewardsData = new LootboxRewardSlotData[rewards.Count];
        
        for (int i = 0; i < rewards.Count; i++)
        {
            int index = i;
            // Each slot's id equals its position in the array, e.g. 0 for the single diamond slot
            // of gift_summary.
            rewardsData[i] = new LootboxRewardSlotData();
            rewardsData[i].id = index;
            rewardsData[i].amount = rewards[i].amount;
            rewardsData[i].giftRewardType = rewards[i].rewardType;
            
            // Diamond and coin slots get a fixed tooltip from localisation keys; any other type
            // gets the reward's sprite and medicine reference, and its tooltip is looked up from
            // that reference.
            if (rewards[i].rewardType == GiftRewardType.Diamond)
            {
                rewardsData[i].viewStrategy = new DiamondLootboxRewardSlotViewStrategy();
                rewardsData[i].onPointerDown = () =>
                {
                    // The tooltip scale is read from the main canvas when the slot is pressed, not
                    // when the slot is built.
                    ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(
                            UiPanel.MainCanvas).GetComponent<UnityEngine.Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription,
                    };
                    ToolTipController.Instance.ShowToolTip(toolTipData);
                };
                
            }
            else if (rewards[i].rewardType == GiftRewardType.Coin)
            {
                rewardsData[i].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
                rewardsData[i].onPointerDown = () =>
                {
                    ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(
                            UiPanel.MainCanvas).GetComponent<UnityEngine.Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription,
                    };
                    ToolTipController.Instance.ShowToolTip(toolTipData);
                };
            }
            else
            {
                rewardsData[i].viewStrategy = new ItemLootboxRewardSlotViewStrategy();
                rewardsData[i].rewardIcon = rewards[i].GetSprite();
                rewardsData[i].medicineRef = rewards[i].GetRewardMedicineRef();
                // Copied into a per-iteration local because a lambda that read rewardsData[i]
                // would see the shared loop variable's final value, which is past the end of the
                // array.
                MedicineRef medicine = rewardsData[i].medicineRef;
                rewardsData[i].onPointerDown = () =>
                {
                    ToolTipData toolTipData = ToolTipController.Instance.GetProperToolTip(medicine);
                    ToolTipController.Instance.ShowToolTip(toolTipData);
                };
            }

            // Collect runs for every reward while the data is built, before the player interacts
            // with the screen.
            rewards[i].Collect();
        }

        return rewardsData;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
