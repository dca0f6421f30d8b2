/*
 * Refreshes friend cards in a recycled list. On each rebind it announces the recycle and tags the
 * view with a fresh operation id. When Facebook is connected and the card has a Facebook ID, it
 * then fetches that user's login and avatar asynchronously. The reply is applied only if the
 * view's latest tag still matches, so a late answer for a view already rebound to another player
 * is dropped.
 */
using System;
using System.Collections.Generic;
using Hospital;
using MyBeautyFactory;
using SmartUI;
using UnityEngine;

public class RecycledViewMenagerFriendsSimple : RecycledViewManager<SocialPlayerPanelData, SocialPlayerPanelUI>
{
    /// <summary>
    /// Latest operation id per view; each new recycle overwrites it, which makes every older
    /// pending callback for that view stale.
    /// </summary>
    private Dictionary<IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI>, Guid> operations = new Dictionary<IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI>, Guid>();

    protected override void OnRecycleView(IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> view, SocialPlayerPanelData playerData)
    {
        NotificationCenter.Instance.FriendCardRecycled.Invoke(new BaseNotificationEventArgs(playerData.avatarData == null ? null : playerData.avatarData.saveID));

        var currentOperation = Guid.NewGuid();

        if (operations.ContainsKey(view))
        {
            operations[view] = currentOperation;
        }
        else
        {
            operations.Add(view, currentOperation);
        }

        var FacebookID = playerData.FacebookID;
        if (AccountManager.Instance.IsFacebookConnected && !string.IsNullOrEmpty(FacebookID))
        {
            CacheManager.GetUserDataByFacebookID(FacebookID, delegate(string login, Sprite avatar)
            {
                if (playerData == null)
                    return;

                if (FacebookID.Equals(playerData.FacebookID) && view != null)
                {
                    // A view with no entry is also accepted; otherwise only the callback from the
                    // newest recycle may write to the card.
                    if (!operations.ContainsKey(view) || (operations[view] == currentOperation))
                    {
                        if (playerData.avatarData != null)
                            playerData.avatarData.playerAvatar = avatar;
                        playerData.playerName = login;
                        view.Initialize(playerData);
                    }
                }
            }, delegate(Exception ex)
            {
                Debug.LogError(ex.Message);
            }, false);
        }
    }
}
