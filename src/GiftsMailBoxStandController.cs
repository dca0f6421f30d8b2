using Hospital;
using UnityEngine;

/// <summary>
/// Keeps the mailbox stands on the map in step with the mailbox: every little while it reads the
/// gifts and friendships from the server, and every stand shows whether anything waits (friends'
/// gifts, the mentor's gift, invitations) and opens the mailbox when tapped.
/// </summary>
public class GiftsMailBoxStandController : MonoBehaviour
{
    public enum MailBoxState
    {
        Empty,
        Fill,
        MaxFull
    }

    /// <summary>
    /// Seconds between two readings of the mailbox from the server.
    /// </summary>
    private const float REFRESH_INTERVAL = 60f;

    /// <summary>
    /// Seconds between two updates of the stands (new stands appear when the map is loaded).
    /// </summary>
    private const float STANDS_UPDATE_INTERVAL = 1f;

    /// <summary>
    /// Waiting items from which the mailbox counts as full to the brim.
    /// </summary>
    private const int MAX_FULL_ITEMS = 10;

    private float nextRefreshTime;
    private float nextStandsUpdateTime;

    private void OnEnable()
    {
        GiftsAPI.OnGiftsUpdate += UpdateStands;
        InGameFriendsProvider.OnInGameFriendsChange += UpdateStands;
    }

    private void OnDisable()
    {
        GiftsAPI.OnGiftsUpdate -= UpdateStands;
        InGameFriendsProvider.OnInGameFriendsChange -= UpdateStands;
    }

    private void Update()
    {
        if (Time.time >= nextRefreshTime && !string.IsNullOrEmpty(CognitoEntry.saveID))
        {
            nextRefreshTime = Time.time + REFRESH_INTERVAL;
            Refresh();
        }
        if (Time.time >= nextStandsUpdateTime)
        {
            nextStandsUpdateTime = Time.time + STANDS_UPDATE_INTERVAL;
            UpdateStands();
        }
    }

    /// <summary>
    /// What the mailbox holds now.
    /// </summary>
    private MailBoxState GetState()
    {
        int waiting = 0;
        if (GiftsAPI.Instance.IsFeatureUnlocked())
        {
            waiting += GiftsAPI.Instance.GetGifts().Count;
            waiting += GiftsReceiveController.Instance.ShouldAddGiftFromWise() ? 1 : 0;
        }
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder != null && holder.inGameFriendsProvider != null)
        {
            waiting += holder.inGameFriendsProvider.GetPendingInvitationsSendByOthers().Count;
        }
        if (waiting == 0)
        {
            return MailBoxState.Empty;
        }
        return waiting >= MAX_FULL_ITEMS ? MailBoxState.MaxFull : MailBoxState.Fill;
    }

    private void Refresh()
    {
        GiftsAPI.Instance.RefreshGifts(null, ex => Debug.LogWarning("Mailbox gifts not read: " + (ex != null ? ex.Message : "unknown error")));
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder != null && holder.inGameFriendsProvider != null)
        {
            holder.inGameFriendsProvider.RefreshFriends();
        }
    }

    private void UpdateStands()
    {
        if (GameState.Get(true) == null)
        {
            return;
        }
        MailBoxState state = GetState();
        foreach (GiftsMailBoxStandObject stand in FindObjectsOfType<GiftsMailBoxStandObject>())
        {
            stand.UpdateMailBox(state);
        }
    }
}
