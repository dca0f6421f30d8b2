using System;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

/// <summary>
/// The players who last helped on this player's plantation, newest first, for the social screen's
/// helpers tab. Their save ids are kept in the player prefs of this player's save; each one is
/// shown as a follower once their public save is read (an in-game friend is taken from the friends
/// list).
/// </summary>
public class LastHelpersProvider
{
    /// <summary>
    /// Most helpers remembered; the oldest drops out.
    /// </summary>
    private const int MAX_HELPERS = 20;
    private const string PREFS_KEY_FORMAT = "LastHelpers_{0}";
    private const char SEPARATOR = ';';

    private static LastHelpersProvider instance;

    private readonly List<string> helperIDs = new List<string>();
    private readonly Dictionary<string, IFollower> followers = new Dictionary<string, IFollower>();
    private string loadedForSaveID;

    public static LastHelpersProvider Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LastHelpersProvider();
            }
            instance.LoadIfSaveChanged();
            return instance;
        }
    }

    /// <summary>
    /// The helpers whose public save is known, newest first.
    /// </summary>
    public List<IFollower> Helpers
    {
        get
        {
            List<IFollower> helpers = new List<IFollower>();
            foreach (string id in helperIDs)
            {
                IFollower follower;
                if (followers.TryGetValue(id, out follower) && follower != null)
                {
                    helpers.Add(follower);
                }
            }
            return helpers;
        }
    }

    /// <summary>
    /// Puts the helper first in the list (once) and keeps the list.
    /// </summary>
    public void AddLastHelper(string saveID)
    {
        if (string.IsNullOrEmpty(saveID))
        {
            return;
        }
        helperIDs.Remove(saveID);
        helperIDs.Insert(0, saveID);
        while (helperIDs.Count > MAX_HELPERS)
        {
            followers.Remove(helperIDs[helperIDs.Count - 1]);
            helperIDs.RemoveAt(helperIDs.Count - 1);
        }
        PlayerPrefs.SetString(PrefsKey(loadedForSaveID), string.Join(SEPARATOR.ToString(), helperIDs.ToArray()));
        PlayerPrefs.Save();
        LoadFollower(saveID);
    }

    private void LoadIfSaveChanged()
    {
        string saveID = CognitoEntry.saveID;
        if (loadedForSaveID == saveID)
        {
            return;
        }
        loadedForSaveID = saveID;
        helperIDs.Clear();
        followers.Clear();
        string stored = PlayerPrefs.GetString(PrefsKey(saveID), string.Empty);
        foreach (string id in stored.Split(new char[] { SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!helperIDs.Contains(id))
            {
                helperIDs.Add(id);
            }
        }
        foreach (string id in helperIDs)
        {
            LoadFollower(id);
        }
    }

    private void LoadFollower(string saveID)
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        IFollower friend = holder != null && holder.inGameFriendsProvider != null ? holder.inGameFriendsProvider.GetFriendById(saveID) : null;
        if (friend != null && friend.GetSave() != null)
        {
            followers[saveID] = friend;
            return;
        }
        CacheManager.GetPublicSaveById(saveID, publicSave =>
        {
            if (publicSave == null || !helperIDs.Contains(saveID))
            {
                return;
            }
            IFollower follower = friend ?? new InGameFriend(saveID);
            follower.SetSave(publicSave);
            followers[saveID] = follower;
        }, ex =>
        {
            Debug.LogWarning("Helper " + saveID + " not read: " + (ex != null ? ex.Message : "no public save"));
        });
    }

    private static string PrefsKey(string saveID)
    {
        return string.Format(PREFS_KEY_FORMAT, saveID);
    }
}
