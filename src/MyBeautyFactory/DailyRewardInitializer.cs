/*
 * Builds the daily reward popup for the current calendar day and wires its collect and ad flows.
 * Initialize rolls the day's rewards once into the rewards field. That same list is shown on the
 * summary screen, doubled after a watched ad, and passed to CalendarController to be collected. A
 * per-frame coroutine tracks rewarded-ad availability to grey or restore the ad button. It is
 * stopped before collecting or starting an ad and restarted after the popup's collect.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class DailyRewardInitializer : UIInitializer
    {
        [SerializeField]
        private DailyRewardPopupController dailyRewardController;

        [SerializeField]
        [I2.Loc.TermsPopup]
        private string DAILY_REWARD_TITLE = string.Empty;

        [SerializeField]
        [I2.Loc.TermsPopup]
        private string DAILY_REWARD_DOUBLE_TITLE = string.Empty;

        private System.Collections.Generic.List<GiftReward> rewards;

        private Coroutine checkAdAvailableCoroutine;

        public void Initialize()
        {
            // Five fixed slots are filled in CalendarConfig.data enumeration order, so the config
            // must hold no more than five days. A state outside the three cases leaves that slot's
            // view strategy null.
            DailyRewardDayData[] days = new DailyRewardDayData[5];
            int index = 0;
            CalendarConfig.Days currentClaimDay = CalendarController.Instance.synchronizer.data.CurrentDayClaimKey;
            foreach (var item in CalendarConfig.data)
            {
                CalendarConfig.Data.State state = item.Value.GetState(item.Key, currentClaimDay);
                DailyRewardDayData day = new DailyRewardDayData();
                switch (state)
                {
                    case CalendarConfig.Data.State.Completed:
                        day.viewStrategy = new CompletedDailyRewardDayViewStrategy();
                        break;
                    case CalendarConfig.Data.State.Current:
                        day.viewStrategy = new CurrentDailyRewardDayViewStrategy();
                        break;
                    case CalendarConfig.Data.State.Next:
                        day.viewStrategy = new AvailableDailyRewardDayViewStrategy();
                        break;
                }
                days[index] = day;
                index++;
            }

            Hospital.StoryCharacterInfo nm = ResourcesHolder.Get().storyCharactersDatabase
                .GetStoryCharacterInfo(Hospital.Story.StoryCharacter.StoryCharacterTag.make_up_artist_character);

            int coins = 0;
            int diamonds = 0;
            // Rewards are drawn here at popup setup, so the random amounts shown are the ones
            // later collected.
            rewards = new System.Collections.Generic.List<GiftReward>();
            if (CalendarConfig.data[currentClaimDay].resourceModels != null)
            {
                foreach (BaseResourceModel item in CalendarConfig.data[currentClaimDay].resourceModels)
                {
                    rewards.AddRange(item.Rewards());
                }
            }

            // Coin and diamond totals feed the popup's counts, and every reward is tagged with the
            // daily reward economy source.
            foreach (GiftReward item in rewards)
            {
                if (item is GiftRewardCoin)
                {
                    coins += item.amount;
                }
                else if (item is GiftRewardDiamond)
                {
                    diamonds += item.amount;
                }

                item.EconomySource = EconomySource.DailyQuestReward;
            }

            DailyRewardPopupData data = new DailyRewardPopupData()
            {
                viewStrategy = new DailyRewardPopupViewStrategy(),
                characterAvatar = nm.MainPrab,
                destroyAvatarAtInit = true,
                onCollectClicked = new UnityEngine.Events.UnityAction(() =>
                {
                    // This opens the summary screen with single amounts and closes the popup; the
                    // actual collection happens on the summary's own collect button.
                    UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                    UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().Initialize(GetRewardSummaryData(string.Empty));
                    OnAdChangeStatus();
                    UIManager.onClosePanel(UiPanel.DailyRewardPopup);
                    // Restarts availability polling so the summary screen's ad button follows ad
                    // status.
                    StartCheckAdAvailableCoroutine();
                }),
                daysData = days,
                diamondsAmount = diamonds,
                coinsAmount = coins,
                rewardSprite = ResourcesHolder.Get().GetCalendarDayImage(CalendarConfig.data[currentClaimDay].giftImage)
            };

            dailyRewardController.Initialize(data);

            // Polling starts with the popup so the ad button's grey state tracks availability.
            StartCheckAdAvailableCoroutine();
        }
        private bool CheckAdAvailability()
        {
            return AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_daily_reward);
        }

        /// <summary>
        /// Shown after a watched ad. Amounts are displayed at twice their value, and the collect
        /// button only closes the screen because the doubled rewards were already collected in the
        /// ad callback.
        /// </summary>
        private LootboxSummaryScreenData GetDoubleRewardSummaryData(string subtitleKey)
        {
            LootboxSummaryScreenData data = new LootboxSummaryScreenData();
            data.viewStrategy = new LootboxSummaryScreenViewStrategy();
            data.rewardsTitle = DAILY_REWARD_TITLE;
            data.rewardsSubtitle = subtitleKey;
            data.isRewardSubtitleActive = true;
            data.collectButtonData = new ButtonUI2Data();
            data.rewardsData = GetRewardsData(2);
            data.collectButtonData.onClick = new UnityEngine.Events.UnityAction(() =>
                {
                    UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose();
                });
            return data;
        }

        private LootboxSummaryScreenData GetRewardSummaryData(string subtitleKey)
        {
            LootboxSummaryScreenData data = new LootboxSummaryScreenData();
            data.viewStrategy = new LootboxSummaryScreenViewStrategy();
            data.rewardsTitle = DAILY_REWARD_TITLE;
            data.rewardsSubtitle = subtitleKey;
            data.isRewardSubtitleActive = true;
            data.collectButtonData = new ButtonUI2Data();
            data.rewardsData = GetRewardsData();
            data.collectButtonData.onClick = new UnityEngine.Events.UnityAction(() =>
            {
                // Polling stops before the claim so no ad button refresh runs once the rewards are
                // collected.
                StopCheckAdAvailableCoroutine();
                CalendarController.Instance.CollectCurrentReward(rewards);
                UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose();

            });
            data.collectButtonData.singleUse = true;
            data.adButtonData = new ButtonUI2Data
            {
                onClick = new UnityEngine.Events.UnityAction(() =>
                {
                    // When no ad is available, it shows a message and refreshes the grey state
                    // instead of starting playback.
                    if (!CheckAdAvailability())
                    {
                        string msg = I2.Loc.ScriptLocalization.Get("NO_OFFER_AVAILABLE");
                        MessageController.instance.ShowMessage(msg, int.MinValue);
                        OnAdChangeStatus();
                        return;
                    }

                    StopCheckAdAvailableCoroutine();

                    // Order matters here. GetDoubleRewardSummaryData copies each amount times 2
                    // into the slots before DoubleRewardsAmount doubles the same GiftReward
                    // objects in place. Reversed, the screen would show four times the rolled
                    // amounts.
                    AdsController.instance.SetActionAfterAdFinished(new UnityEngine.Events.UnityAction(() =>
                    {
                        UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                        UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().
                            Initialize(GetDoubleRewardSummaryData(DAILY_REWARD_DOUBLE_TITLE));
                        UIManager.onClosePanel(UiPanel.DailyRewardPopup);
                        CalendarController.Instance.CollectCurrentReward(DoubleRewardsAmount(rewards));
                    }));

                    // Refreshes the ad button when the ad closes, since polling was stopped before
                    // showing it.
                    AdsController.instance.SetActionAfterClosed(new UnityEngine.Events.UnityAction(() =>
                    {
                        UpdateAdButtonState();
                    }));

                    // The loader closes on both success and error. Errors are only logged, and the
                    // reward stays uncollected because collection lives in the after-finished
                    // action.
                    AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_daily_reward,
                        LoaderController.CloseLoader,
                        (System.Exception e) =>
                        {
                            LoaderController.CloseLoader();
                            UnityEngine.Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", e.Message, e.StackTrace);
                        });
                }),
                singleUse = true,
                buttonType = ButtonUI2.ButtonType.labelIcon,
                isGrayscale = !CheckAdAvailability()
            };
            return data;
        }

        /// <summary>
        /// Does nothing unless the summary screen is active and has an ad button.
        /// </summary>
        private void UpdateAdButtonState()
        {
            LootboxSummaryScreenController panel = UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>();
            if (panel != null && panel.gameObject.activeSelf)
            {
                ButtonUI2 b = panel.GetAdButton();
                if (b != null)
                {
                    b.SetGrayscale(!CheckAdAvailability());
                }
            }
        }

        /// <summary>
        /// Builds one slot per reward with amount times multiplier. Diamonds and coins get fixed
        /// tooltips, and every other type shows its sprite and a medicine tooltip. Enhanced
        /// medicines and vouchers are reported to analytics on every call, so each screen build
        /// sends its own events.
        /// </summary>
        private LootboxRewardSlotData[] GetRewardsData(int multiplier = 1)
        {
            LootboxRewardSlotData[] rewardSlots = new LootboxRewardSlotData[rewards.Count];

            for (int j = 0; j < rewards.Count; j++)
            {
                int i = j;
                rewardSlots[j] = new LootboxRewardSlotData();
                rewardSlots[j].id = i;
                rewardSlots[j].amount = rewards[j].amount * multiplier;
                rewardSlots[j].giftRewardType = rewards[j].rewardType;
                if (rewards[j].rewardType == GiftRewardType.Diamond)
                {
                    rewardSlots[j].viewStrategy = new DiamondLootboxRewardSlotViewStrategy();
                    rewardSlots[j].onPointerDown = new UnityEngine.Events.UnityAction(() =>
                    {

                        ToolTipData data = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                        {
                            toolTipType = ToolTipType.PlainTextDescription,
                            ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond,
                            LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription
                        };
                        ToolTipController.Instance.ShowToolTip(data);
                    });
                }
                else if (rewards[j].rewardType == GiftRewardType.Coin)
                {
                    rewardSlots[j].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
                    rewardSlots[j].onPointerDown = new UnityEngine.Events.UnityAction(() =>
                    {
                        ToolTipData data = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                        {
                            toolTipType = ToolTipType.PlainTextDescription,
                            ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                            LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription
                        };
                        ToolTipController.Instance.ShowToolTip(data);
                    });
                }
                else
                {
                    rewardSlots[j].viewStrategy = new ItemLootboxRewardSlotViewStrategy();
                    rewardSlots[j].rewardIcon = rewards[j].GetSprite();
                    rewardSlots[j].medicineRef = rewards[j].GetRewardMedicineRef();
                    // Copied into a local so each tooltip callback keeps the medicine of its own
                    // slot.
                    MedicineRef medicine = rewardSlots[j].medicineRef;
                    rewardSlots[j].onPointerDown = new UnityEngine.Events.UnityAction(() =>
                    {
                        ToolTipData data = ToolTipController.Instance.GetProperToolTip(medicine);
                        ToolTipController.Instance.ShowToolTip(data);
                    });
                }

                GiftReward rewardEntry = rewards[j];
                if (rewardEntry != null && rewardEntry.GetRewardMedicineRef() != null && rewardEntry.GetRewardMedicineRef().type == MedicineType.Enhanced)
                {
                    AnalyticsController.instance.ReportEconomyEvent(EconomyItem.enhancement,
                             ResourcesHolder.Get().GetMedicineInfos(rewardEntry.GetRewardMedicineRef()).name,
                             rewardEntry.amount,
                             transaction: TransactionVector.IN,
                             currency: EconomyCurrency.Reward,
                             source: EconomySource.reward_daily
                         );
                }
                else if (rewards[j].rewardType == GiftRewardType.Voucher)
                {
                    AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher,
                              "voucher",
                              rewardEntry.amount,
                              transaction: TransactionVector.IN,
                              currency: EconomyCurrency.Reward,
                              source: EconomySource.reward_daily
                          );
                }
            }

            return rewardSlots;
        }

        /// <summary>
        /// Doubles in place and returns the same list, so the rewards field itself is changed.
        /// </summary>
        private System.Collections.Generic.List<GiftReward> DoubleRewardsAmount(System.Collections.Generic.List<GiftReward> giftRewards)
        {
            var toReturn = giftRewards;
            foreach (var toChange in toReturn)
            {
                toChange.amount = toChange.amount * 2;
            }

            return toReturn;
        }

        #region CheckAdAvailable
        private void StopCheckAdAvailableCoroutine()
        {
            if (checkAdAvailableCoroutine != null)
            {
                StopCoroutine(checkAdAvailableCoroutine);
                checkAdAvailableCoroutine = null;
            }
        }

        private void StartCheckAdAvailableCoroutine()
        {
            StopCheckAdAvailableCoroutine();
            checkAdAvailableCoroutine = StartCoroutine(CheckAdAvailableCoroutine());
        }

        /// <summary>
        /// Polls once per frame and calls OnAdChangeStatus only when availability differs from the
        /// last value seen.
        /// </summary>
        private System.Collections.IEnumerator CheckAdAvailableCoroutine()
        {
            bool wasAvailable = CheckAdAvailability();
            bool isAvailable = CheckAdAvailability();
            while (true)
            {
                if (wasAvailable != isAvailable)
                {
                    OnAdChangeStatus();
                    wasAvailable = isAvailable;
                }
                yield return null;
                isAvailable = CheckAdAvailability();
            }
        }
        #endregion

        #region OnStatusChange
        private void OnAdChangeStatus()
        {
            UpdateAdButtonState();
        }
        #endregion

    }
}
