using System;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

/// <summary>
/// Gifts between friends. The gifts waiting in the player's mailbox are read from the gift table
/// (RefreshGifts) and kept as givers, each with the reward it holds; opening one gives the reward
/// and removes the gift. Sending puts a gift into the friend's mailbox. Changes are announced
/// through OnGiftsUpdate.
/// </summary>
public class GiftsAPI
{
    /// <summary>
    /// Level from which gifts can be sent and opened.
    /// </summary>
    private const int GIFTS_FEATURE_MIN_LEVEL = 7;

    /// <summary>
    /// Coins one friend's gift holds.
    /// </summary>
    private const int GIFT_COINS = 50;

    private static GiftsAPI instance;

    public static event Action OnGiftsUpdate;

    private List<Giver> gifts = new List<Giver>();

    public static GiftsAPI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftsAPI();
            }
            return instance;
        }
    }

    public int GiftsFeatureMinLevel
    {
        get { return GIFTS_FEATURE_MIN_LEVEL; }
    }

    public bool IsFeatureUnlocked()
    {
        GameState state = GameState.Get(true);
        return state != null && state.actualLevel >= GiftsFeatureMinLevel;
    }

    /// <summary>
    /// The gifts read last from the player's mailbox.
    /// </summary>
    public List<Giver> GetGifts()
    {
        return gifts;
    }

    /// <summary>
    /// Reads the gifts waiting in the player's mailbox.
    /// </summary>
    public void RefreshGifts(OnSuccess onSuccess, OnFailure onFailure)
    {
        if (string.IsNullOrEmpty(CognitoEntry.saveID) || GiftsDynamoConnector.Instance == null)
        {
            GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No save or connection to read gifts"));
            return;
        }
        GiftsDynamoConnector.Instance.GetGifts(CognitoEntry.saveID, models =>
        {
            List<Giver> read = new List<Giver>();
            foreach (GiftModel model in models ?? new List<GiftModel>())
            {
                Giver giver = new Giver(model.SenderSaveID, model);
                giver.reward = CreateReward();
                read.Add(giver);
            }
            gifts = read;
            RaiseUpdate();
            GlobalDelegatCaller.CallSucces(onSuccess);
        }, ex =>
        {
            GlobalDelegatCaller.CallOnFailure(onFailure, ex);
        });
    }

    /// <summary>
    /// Puts a gift from the player into the mailbox of the player with this save.
    /// </summary>
    public void SendGift(string saveID, OnSuccess onSuccess, OnFailure onFailure, bool isThankYouGift = false)
    {
        if (string.IsNullOrEmpty(saveID) || GiftsDynamoConnector.Instance == null)
        {
            GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No receiver or connection to send a gift"));
            return;
        }
        long sentAt = ServerTime.getMilliSecTime();
        GiftModel gift = new GiftModel()
        {
            SaveID = saveID,
            ID = CognitoEntry.saveID + "_" + sentAt,
            SenderSaveID = CognitoEntry.saveID,
            IsThankYouGift = isThankYouGift,
            Timestamp = sentAt / 1000
        };
        GiftsDynamoConnector.Instance.PostGift(gift, () =>
        {
            GlobalDelegatCaller.CallSucces(onSuccess);
        }, ex =>
        {
            Debug.LogWarning("Gift to " + saveID + " not sent: " + (ex != null ? ex.Message : "unknown error"));
            GlobalDelegatCaller.CallOnFailure(onFailure, ex);
        });
    }

    /// <summary>
    /// Opens a gift: it leaves the mailbox, then its reward goes to the player.
    /// </summary>
    public void CollectGift(Giver giver, OnSuccess onSuccess, OnFailure onFailure)
    {
        if (giver == null || !gifts.Contains(giver))
        {
            GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("The gift is not in the mailbox"));
            return;
        }
        gifts.Remove(giver);
        GiftModel stored = new GiftModel() { SaveID = CognitoEntry.saveID, ID = giver.GetGiftId() };
        GiftsDynamoConnector.Instance.DeleteGifts(new List<GiftModel>() { stored }, () =>
        {
            giver.reward.Collect();
            giver.reward.RunCollectAnimation();
            RaiseUpdate();
            GlobalDelegatCaller.CallSucces(onSuccess);
        }, ex =>
        {
            gifts.Add(giver);
            RaiseUpdate();
            GlobalDelegatCaller.CallOnFailure(onFailure, ex);
        });
    }

    /// <summary>
    /// The reward a gift holds.
    /// </summary>
    public GiftReward CreateReward()
    {
        GiftReward reward = new GiftRewardCoin(GIFT_COINS);
        reward.EconomySource = EconomySource.SocialBox;
        return reward;
    }

    private static void RaiseUpdate()
    {
        if (OnGiftsUpdate != null)
        {
            OnGiftsUpdate();
        }
    }
}
