/*
 * Runs a shop tile that offers coins or diamonds for watching a rewarded ad. On enable it rebuilds
 * the view and starts a per-frame coroutine that rebuilds it again whenever ad availability flips;
 * disable stops that coroutine. A click registers callbacks on AdsController before showing the
 * ad: when the ad finishes, RewardPlayer grants the resource and opens a lootbox summary screen,
 * and when the ad closes, the view refreshes. The summary's collect button closes that screen and
 * reopens the shop popup on the section matching the reward. The serialized rewardType picks the
 * coin or diamond branch in every step.
 */
using I2.Loc;
using MyBeautyFactory;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopAdOffer : MonoBehaviour
{
    /// <summary>
    /// Localization term passed as the summary screen's title in GetLootboxSummaryData.
    /// </summary>
    [SerializeField,
    I2.Loc.TermsPopup]
    private string rewardTitleTerm = string.Empty;
    [SerializeField]
    private AdsController.AdType rewardType;

    [SerializeField]
    private GameObject noAdInfo;

    [SerializeField]
    private Image button;

    [SerializeField]
    private GameObject horizontalReward;

    [SerializeField]
    private Image rewardAmountImage;

    [SerializeField]
    private TextMeshProUGUI rewardAmount;

    [SerializeField]
    private GameObject rewardBigImageCoins;

    [SerializeField]
    private GameObject rewardBigImageDiamonds;

    [SerializeField]
    private CustomButton customButton;

    [SerializeField]
    private TextMeshProUGUI buttonText;

    [SerializeField]
    private Image buttonIcon;

    /// <summary>
    /// Handle of the running poll coroutine; null when none is running.
    /// </summary>
    private Coroutine checkAdAvailableCoroutine;

    void OnEnable()
    {
        // Needed here because the coroutine starts with equal old and new states and so never
        // refreshes on its first frame.
        RefreshView();
        StartCheckAdAvailableCoroutine();
    }

    void OnDisable()
    {
        StopCheckAdAvailableCoroutine();
    }

    public void RefreshView()
    {
        // SetView only turns objects on, so everything is reset first; otherwise a switch from
        // unavailable to available would leave noAdInfo visible and the grayscale material on the
        // button.
        ClearView();
        SetView();
    }

    private void SetView()
    {
        if (IsAdAvailable(rewardType))
        {
            horizontalReward.SetActive(true);
            customButton.SetBlinking(true);

            switch (rewardType)
            {
                case AdsController.AdType.rewarded_ad_shop_coins:
                    rewardBigImageCoins.SetActive(true);
                    rewardAmountImage.sprite = ResourcesHolder.Get().coinSprite;
                    // Coin reward is the ad's reward amount taken as a percentage of the small
                    // coin package, rounded up, e.g. 50 and 300 give 50 * 300 / 100 = 150.
                    // RewardPlayer uses the same formula, so the shown and granted amounts match.
                    rewardAmount.text = ((int)Mathf.Ceil(AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_shop_coins) * IAPController.instance.GetSmallCoinPackageAmount() / 100)).ToString();

                    if (buttonText != null)
                    {
                        buttonText.gameObject.SetActive(false);
                    }

                    if (buttonIcon != null)
                    {
                        buttonIcon.gameObject.SetActive(true);
                    }
                    break;

                case AdsController.AdType.rewarded_ad_shop_diamonds:
                    rewardBigImageDiamonds.SetActive(true);
                    rewardAmountImage.sprite = ResourcesHolder.Get().diamondSprite;

                    if (buttonText != null)
                    {
                        buttonText.SetText(ScriptLocalization.Get("FREE"));
                    }

                    rewardAmount.text = AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_shop_diamonds).ToString();

                    // As in the coin branch, the label is hidden and the icon is shown instead.
                    if (buttonText != null)
                    {
                        buttonText.gameObject.SetActive(false);
                    }

                    if (buttonIcon != null)
                    {
                        buttonIcon.gameObject.SetActive(true);
                    }
                    break;

                default:
                    break;
            }
        }
        else
        {
            noAdInfo.SetActive(true);
            // Grayscale material marks the button as inactive; ClearView restores it by setting
            // the material to null.
            button.material = ResourcesHolder.Get().GrayscaleMaterial;
            customButton.SetBlinking(false);
        }
    }

    private void ClearView()
    {
        noAdInfo.SetActive(false);
        button.material = null;
        horizontalReward.SetActive(false);
        rewardBigImageCoins.SetActive(false);
        rewardBigImageDiamonds.SetActive(false);
    }

    public void PlayRewardForAd()
    {
        // Checked again at click time because the view can be up to a frame behind the poll.
        if (IsAdAvailable(rewardType))
        {
            // Callbacks are registered before ShowAd so they are in place when the ad ends; the
            // refresh after closing picks up a daily limit that may now be reached.
            AdsController.instance.SetActionAfterAdFinished(() => RewardPlayer());
            AdsController.instance.SetActionAfterClosed(() => RefreshView());
            // On success the loader and the shop popup are closed; on error only the loader closes
            // and the popup stays open.
            AdsController.instance.ShowAd(rewardType, () =>
            {
                LoaderController.CloseLoader();
                UIManager.onClosePanel.Invoke(UiPanel.IAPShopPopup);
            }, (Exception e) => { LoaderController.CloseLoader(); });
        }
        else
        {
            string mess = ScriptLocalization.Get("NO_OFFER_AVAILABLE");
            MessageController.instance.ShowMessage(mess);
        }
    }

    private void RewardPlayer()
    {
        // Stays 0 for any other ad type, and then nothing is granted or shown.
        int rewardCount = 0;
        switch (rewardType)
        {
            case AdsController.AdType.rewarded_ad_shop_coins:
                // Same formula as the displayed amount in SetView.
                rewardCount = (int)Mathf.Ceil(AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_shop_coins) * IAPController.instance.GetSmallCoinPackageAmount() / 100);
                GameState.Get().AddResource(ResourceType.Coin, rewardCount, EconomySource.RewardedVideo);
                ShowRewardsSummary(ResourceType.Coin, rewardCount);
                break;

            case AdsController.AdType.rewarded_ad_shop_diamonds:
                rewardCount = AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_shop_diamonds);
                // Diamonds are granted at the ad's raw reward amount, with no scaling.
                GameState.Get().AddResource(ResourceType.Diamonds, rewardCount, EconomySource.RewardedVideo);
                ShowRewardsSummary(ResourceType.Diamonds, rewardCount);
                break;

            default:
                break;
        }
    }

    private bool IsAdAvailable(AdsController.AdType type)
    {
        // An ad counts as available only when it can be shown and its daily limit has not been
        // reached.
        return AdsController.instance.IsAdAvailable(type) && !AdsController.instance.IsAdOnDailyLimit(type);
    }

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
        // Stopping first ensures that a repeated start never leaves two polling coroutines
        // running.
        StopCheckAdAvailableCoroutine();
        checkAdAvailableCoroutine = StartCoroutine(CheckAdAvailableCoroutine());
    }

    private IEnumerator CheckAdAvailableCoroutine()
    {
        // Both start equal, so nothing refreshes until availability actually changes after a later
        // frame.
        bool wasAvailable = IsAdAvailable(rewardType);
        bool isAvailable = IsAdAvailable(rewardType);

        while (true)
        {
            if (wasAvailable != isAvailable)
            {
                RefreshView();
                wasAvailable = isAvailable;
            }

            // Waits one frame, so availability is polled once per frame while the object is
            // enabled.
            yield return null;
            isAvailable = IsAdAvailable(rewardType);
        }
    }

    private LootboxSummaryScreenData GetLootboxSummaryData(ResourceType resourceType, int rewardAmount)
    {
        // Builds a summary with the configured title, no subtitle, one reward slot and a collect
        // button whose click comes from GetCollectButtonData.
        LootboxSummaryScreenData screenData = new LootboxSummaryScreenData
        {
            viewStrategy = new LootboxSummaryScreenViewStrategy(),
            rewardsTitle = rewardTitleTerm,
            isRewardSubtitleActive = false,
            rewardsData = GetRewardsToShow(resourceType, rewardAmount),
            collectButtonData = new ButtonUI2Data { onClick = GetCollectButtonData(resourceType, rewardAmount) }
        };

        return screenData;
    }

    private void ShowRewardsSummary(ResourceType resourceType, int rewardAmount)
    {
        // The panel is shown before its reference is fetched and initialized with the reward data.
        UIManager.onShowPanel.Invoke(UiPanel.LootboxSummaryScreen);
        UIManager.onGetPanelReference.Invoke(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().Initialize(GetLootboxSummaryData(resourceType, rewardAmount));
    }

    private LootboxRewardSlotData[] GetRewardsToShow(ResourceType resourceType, int rewardAmount)
    {
        // Always exactly one slot, with id 0, holding the granted amount.
        LootboxRewardSlotData[] rewardsData = new LootboxRewardSlotData[1];
        rewardsData[0] = new LootboxRewardSlotData { amount = rewardAmount, id = 0 };

        // Diamonds get the diamond view and tooltip; every other resource type falls back to the
        // coin view.
        if (resourceType == ResourceType.Diamonds)
        {
            rewardsData[0].viewStrategy = new DiamondLootboxRewardSlotViewStrategy();
            rewardsData[0].giftRewardType = GiftRewardType.Diamond;
            rewardsData[0].onPointerDown = delegate {
                // Tooltip data is created with the main canvas scale, then filled with the
                // localized title and description keys.
                ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
                toolTipData.toolTipType = ToolTipType.PlainTextDescription;
                toolTipData.ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond;
                toolTipData.LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription;

                ToolTipController.Instance.ShowToolTip(toolTipData);
            };
        }
        else
        {
            rewardsData[0].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
            rewardsData[0].giftRewardType = GiftRewardType.Coin;
            rewardsData[0].onPointerDown = delegate {
                ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
                toolTipData.toolTipType = ToolTipType.PlainTextDescription;
                toolTipData.ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin;
                toolTipData.LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription;

                ToolTipController.Instance.ShowToolTip(toolTipData);
            };
        }

        return rewardsData;
    }

    private UnityEngine.Events.UnityAction GetCollectButtonData(ResourceType resourceType, int rewardAmount)
    {
        // Diamonds map to the diamonds shop section; any other type maps to coins.
        IAPShopSection iapSection = resourceType == ResourceType.Diamonds ? IAPShopSection.Diamonds : IAPShopSection.Coins;

        return delegate
        {
            // Collects and closes the summary screen, passing the action that reopens the shop
            // once it has closed.
            UIManager.onGetPanelReference.Invoke(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose(true, GetOnRewardsSummaryCloseAction(iapSection));
        };
    }

    private UnityEngine.Events.UnityAction GetOnRewardsSummaryCloseAction(IAPShopSection iapSection)
    {
        return delegate
        {
            // Opens the shop on the chosen section before the popup panel is shown.
            UIManager.onGetPanelReference.Invoke(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(iapSection);
            UIManager.onShowPanel.Invoke(UiPanel.IAPShopPopup);
        };
    }
}
