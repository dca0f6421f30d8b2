using Hospital;
using UnityEngine;

/// <summary>
/// The mentor's gift: once the gifts feature is open, the mentor puts one gift into the player's
/// mailbox per period. The time of the last one taken is kept in the player prefs, per save.
/// </summary>
public class GiftsReceiveController
{
    /// <summary>
    /// Seconds between two gifts of the mentor.
    /// </summary>
    private const long WISE_GIFT_PERIOD = 24 * 60 * 60;

    private const string WISE_GIFT_KEY_FORMAT = "WiseGiftCollected_{0}";

    private static GiftsReceiveController instance;

    public static GiftsReceiveController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftsReceiveController();
            }
            return instance;
        }
    }

    /// <summary>
    /// The mentor's gift waits in the mailbox.
    /// </summary>
    public bool ShouldAddGiftFromWise()
    {
        if (!GiftsAPI.Instance.IsFeatureUnlocked())
        {
            return false;
        }
        return ServerTime.getTime() >= GetLastWiseGiftTime() + WISE_GIFT_PERIOD;
    }

    /// <summary>
    /// Opens the mentor's gift: its reward goes to the player, and the next one comes a period
    /// later.
    /// </summary>
    public GiftReward CollectGiftFromWise()
    {
        if (!ShouldAddGiftFromWise())
        {
            return null;
        }
        PlayerPrefs.SetString(Key(), ServerTime.getTime().ToString());
        PlayerPrefs.Save();
        GiftReward reward = GiftsAPI.Instance.CreateReward();
        reward.Collect();
        reward.RunCollectAnimation();
        return reward;
    }

    private long GetLastWiseGiftTime()
    {
        long time;
        return long.TryParse(PlayerPrefs.GetString(Key(), string.Empty), out time) ? time : 0;
    }

    private static string Key()
    {
        return string.Format(WISE_GIFT_KEY_FORMAT, CognitoEntry.saveID);
    }
}
