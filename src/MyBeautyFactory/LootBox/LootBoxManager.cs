/*
 * The two calls must come in order: StartPurchase stores a fresh request id and reports the
 * decision point, then HandleDeltaResponse, called with the answer, accepts it only for that id.
 * Once accepted, the id is cleared so a repeated answer is refused, the reward amounts and title
 * are read, and the product purchase is started, with the box opened in its success callback. Only
 * one request is pending at a time: a new StartPurchase replaces the id, so the answer to the
 * older request is then ignored.
 */
using System;
using System.Collections.Generic;
using MyBeautyFactory.BoxOpening;
using MyBeautyFactory.BoxOpening.UI;
using UnityEngine;

namespace MyBeautyFactory.LootBox
{
    /// <summary>
    /// Paid lootboxes. StartPurchase asks the loot_box_config decision point what the box holds,
    /// tagging the request with an engagement id; the answer (HandleDeltaResponse) names the store
    /// product and the rewards. The product is bought through IAPController and, once paid, the box
    /// opens with those rewards. An answer for another request is ignored.
    /// </summary>
    public class LootBoxManager : MonoBehaviour
    {
        /// <summary>
        /// Key under which the request id is sent with the decision point; the keys below are read
        /// from the answer's parameters.
        /// </summary>
        private const string RESPONSE_ENGAGEMENT_ID = "responseEngagementID";
        private const string IAP_PRODUCT = "iapProduct";
        private const string DIAMONDS = "hardCurrency";
        private const string COINS = "softCurrency";
        private const string VOUCHERS = "voucherReward";
        private const string BOX_TITLE = "boxTitle";
        /// <summary>
        /// Localization term used as the box title when the answer carries no boxTitle.
        /// </summary>
        private const string DEFAULT_BOX_TITLE_TERM = "GIFT_SYSTEM/GIFT_CHAPTER_NAME";

        /// <summary>
        /// Null when no request is waiting, either never started or already answered.
        /// </summary>
        private string pendingEngagementID;

        public void StartPurchase()
        {
            // "N" formats the Guid as 32 hex digits without hyphens.
            pendingEngagementID = Guid.NewGuid().ToString("N");
            Debug.Log("Lootbox: asking for the box of request " + pendingEngagementID);
            AnalyticsController.instance.ReportDecisionPoint(DecisionPoint.loot_box_config, new Dictionary<string, object>
            {
                { RESPONSE_ENGAGEMENT_ID, pendingEngagementID }
            });
        }

        public void HandleDeltaResponse(string responseEngagementID, Dictionary<string, object> parameters)
        {
            // No pending request, or a different id, means the answer is ignored.
            if (string.IsNullOrEmpty(pendingEngagementID) || responseEngagementID != pendingEngagementID)
            {
                Debug.LogWarning("Lootbox: answer for request " + responseEngagementID + " was not asked for");
                return;
            }
            // Cleared before validation, so an answer with a bad config still ends the request; a
            // retry needs a new StartPurchase.
            pendingEngagementID = null;

            if (parameters == null || !parameters.ContainsKey(IAP_PRODUCT) || parameters[IAP_PRODUCT] == null)
            {
                Debug.LogError("Lootbox: the box config names no product");
                return;
            }
            List<GiftReward> rewards = ReadRewards(parameters);
            if (rewards.Count == 0)
            {
                Debug.LogError("Lootbox: the box config holds no reward");
                return;
            }
            string title = parameters.ContainsKey(BOX_TITLE) && parameters[BOX_TITLE] != null
                ? parameters[BOX_TITLE].ToString()
                : I2.Loc.ScriptLocalization.Get(DEFAULT_BOX_TITLE_TERM);

            // Title and rewards are fixed now and captured by the success callback, which opens
            // the box.
            IAPController.instance.BuyProductID(parameters[IAP_PRODUCT].ToString(), false, null, () => OpenBox(title, rewards), false);
        }

        private static void OpenBox(string title, List<GiftReward> rewards)
        {
            StandardBoxModel box = new StandardBoxModel(BoxAssetsDatabase.BoxAssetsType.Special, title, null, rewards);
            // Every reward in the box is booked under the IAP economy source.
            box.SetAllRewardsEconomySource(EconomySource.IAP);
            BoxOpeningScreenInitializer boxOpening = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponent<BoxOpeningScreenInitializer>();
            boxOpening.Open(box);
            UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
        }

        private static List<GiftReward> ReadRewards(Dictionary<string, object> parameters)
        {
            List<GiftReward> rewards = new List<GiftReward>();
            // Rewards are added in a fixed order: diamonds, then coins, then vouchers. Zero or
            // negative amounts are skipped, so hardCurrency "50" with softCurrency "0" yields one
            // diamond reward of 50.
            int amount = ReadAmount(parameters, DIAMONDS);
            if (amount > 0)
            {
                rewards.Add(new GiftRewardDiamond(amount));
            }
            amount = ReadAmount(parameters, COINS);
            if (amount > 0)
            {
                rewards.Add(new GiftRewardCoin(amount));
            }
            amount = ReadAmount(parameters, VOUCHERS);
            if (amount > 0)
            {
                rewards.Add(new GiftRewardVoucher(amount));
            }
            return rewards;
        }

        private static int ReadAmount(Dictionary<string, object> parameters, string key)
        {
            int amount = 0;
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                // A value that does not parse as int, such as "12.5" or one beyond int range,
                // leaves amount at 0, and that reward is dropped.
                int.TryParse(parameters[key].ToString(), out amount);
            }
            return amount;
        }
    }
}
