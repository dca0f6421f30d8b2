using Hospital;
using MovementEffects;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarAvatar : MonoBehaviour, ICarCloud
{
    #region variables

    [SerializeField] private Image frame;
    public TMPro.TextMeshProUGUI level;

    public Image avatar;
    public TMPro.TextMeshProUGUI login;

    IFollower friend;

    #endregion

    /// <summary>
    /// Picks a random friend and fills the avatar asynchronously. With no Facebook connection or no
    /// friends, the cloud hides itself instead.
    /// </summary>
    public void Show()
    {
        if (AccountManager.Instance.IsFacebookConnected && AccountManager.Instance.FbFriends.Count > 0)
        {
            friend = AccountManager.Instance.FbFriends.Random();
            level.text = friend.Level.ToString();
            frame.sprite = friend.GetFrame();

            CacheManager.GetUserDataByFacebookID(friend.FacebookID, (login, avatar) =>
            {
                // The callback can arrive after this object is destroyed; Unity's overloaded
                // equality makes a destroyed object compare equal to null, so the UI is not
                // touched then.
                if (this != null && gameObject != null)
                {
                    this.login.text = login;
                    this.avatar.sprite = avatar;
                }
            }, (ex) =>
            {
                Debug.LogError(ex.Message);
            });
        }
        else
        {
            Hide();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        if (!VisitingController.Instance.canVisit)
            return;

        Timing.RunCoroutine(DelayedConnection());
    }

    /// <summary>
    /// Plays the engine sound, waits a zero-second delay so the visit starts on a later frame, then
    /// visits. The friend is checked again after the wait.
    /// </summary>
    IEnumerator<float> DelayedConnection()
    {
        if (friend != null)
        {
            SoundsController.Instance.PlayFBEngine();
        }
        yield return Timing.WaitForSeconds(0f);

        if (friend != null)
        {
            VisitingController.Instance.Visit(friend.GetSaveID());
        }
    }
}
