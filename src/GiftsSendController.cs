using System.Collections.Generic;
using Hospital;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The limits on sending gifts: a number of gifts per period, and one gift per friend per period.
/// Each gift sent is kept with its time (in the player prefs, per save) until the period has passed
/// since it; a send is announced through onUpdate.
/// </summary>
public class GiftsSendController
{
    /// <summary>
    /// Gifts the player may send within one period.
    /// </summary>
    private const int GIFTS_TO_SEND = 5;

    /// <summary>
    /// Seconds a gift sent counts against the limits.
    /// </summary>
    private const long SEND_PERIOD = 24 * 60 * 60;

    private const string SENT_GIFTS_KEY_FORMAT = "GiftsSent_{0}";

    public delegate void OnUpdate(string saveID);

    public static event OnUpdate onUpdate;

    private static GiftsSendController instance;

    private class SentGift
    {
        public string SaveID;
        public long Time;
    }

    private List<SentGift> sentGifts;
    private string sentGiftsOwner;

    public static GiftsSendController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftsSendController();
            }
            return instance;
        }
    }

    public int GetAmountOfGiftsToSend()
    {
        return GIFTS_TO_SEND;
    }

    /// <summary>
    /// Gifts the player may still send in the current period.
    /// </summary>
    public int GetAvailableGifts()
    {
        return Mathf.Max(GetAmountOfGiftsToSend() - GetSentGifts().Count, 0);
    }

    /// <summary>
    /// No gift went to this friend within the period; unless ignoreAvailableGifts, the player must
    /// also have a gift left to send.
    /// </summary>
    public bool CanSendGiftToFriend(string saveID, bool ignoreAvailableGifts)
    {
        if (GetSentGifts().Exists(g => g.SaveID == saveID))
        {
            return false;
        }
        return ignoreAvailableGifts || GetAvailableGifts() > 0;
    }

    /// <summary>
    /// Counts a gift sent to this friend now.
    /// </summary>
    public void OnSuccessGiftSendToFriend(string saveID)
    {
        GetSentGifts().Add(new SentGift() { SaveID = saveID, Time = ServerTime.getTime() });
        Store();
        if (onUpdate != null)
        {
            onUpdate(saveID);
        }
    }

    /// <summary>
    /// Seconds until the oldest gift sent stops counting, so one more gift can be sent; 0 when one
    /// can be sent now.
    /// </summary>
    public int GetDurationInSecondsToNextGift()
    {
        List<SentGift> sent = GetSentGifts();
        if (sent.Count < GetAmountOfGiftsToSend())
        {
            return 0;
        }
        long oldest = long.MaxValue;
        foreach (SentGift gift in sent)
        {
            oldest = System.Math.Min(oldest, gift.Time);
        }
        return (int)(oldest + SEND_PERIOD - ServerTime.getTime());
    }

    /// <summary>
    /// The gifts the current save sent within the period, read from the player prefs once.
    /// </summary>
    private List<SentGift> GetSentGifts()
    {
        if (sentGifts == null || sentGiftsOwner != CognitoEntry.saveID)
        {
            sentGiftsOwner = CognitoEntry.saveID;
            string stored = PlayerPrefs.GetString(string.Format(SENT_GIFTS_KEY_FORMAT, sentGiftsOwner), string.Empty);
            sentGifts = string.IsNullOrEmpty(stored) ? null : JsonConvert.DeserializeObject<List<SentGift>>(stored);
            if (sentGifts == null)
            {
                sentGifts = new List<SentGift>();
            }
        }
        long now = ServerTime.getTime();
        if (sentGifts.RemoveAll(g => g.Time + SEND_PERIOD <= now) > 0)
        {
            Store();
        }
        return sentGifts;
    }

    private void Store()
    {
        PlayerPrefs.SetString(string.Format(SENT_GIFTS_KEY_FORMAT, sentGiftsOwner), JsonConvert.SerializeObject(sentGifts));
        PlayerPrefs.Save();
    }
}
