/*
 * Builds the avatar display data (frame, avatar sprite, level and help badges) for a player, a
 * follower or a fixed character. GetBadgesForPlayer and GetFrame both accept a null follower and
 * then fall back to no badges and the basic frame. The three data builders rely on that fallback.
 * GetDefaultAvatarData first looks the save up in the list from
 * FriendsDataZipper.GetFbAndInGameFriends. GetMarthaData passes null directly.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;

//Use this class to set playerAvatar properties
public class AvatarDataProvider
{
    public static List<HelpBadgeType> GetBadgesForPlayer(IFollower person)
    {
        var playerBadges = new List<HelpBadgeType>();
        // A null follower yields an empty list, never null. When several requests are set, badges
        // come out in the order work, plants, other.
        if (person == null) return playerBadges;
        if (person.HasTreatmentHelpRequest)
        {
            playerBadges.Add(HelpBadgeType.work);
        }

        if (person.HasPlantationHelpRequest)
        {
            playerBadges.Add(HelpBadgeType.plants);
        }

        if (person.HasEpidemyHelpRequest)
        {
            playerBadges.Add(HelpBadgeType.other);
        }
        
        return playerBadges;
    }
    
    public static Sprite GetFrame(string saveId)
    {
        var provider = ReferenceHolder.Get().inGameFriendsProvider;
        var person = provider.GetFriendById(saveId);

        // A save ID with no matching friend in inGameFriendsProvider gets the basic frame instead
        // of a follower-specific one.
        if (person == null) return ResourcesHolder.Get().frameData.basicFrame;

        return person.GetFrame();
    }
    
    public static Sprite GetFrame(IFollower person)
    {
        if (person == null) return ResourcesHolder.Get().frameData.basicFrame;
        return person.GetFrame();
    }

    public static PlayerAvatarData GetDefaultAvatarData(PublicSaveModel playerSave)
    {
        var provider = ReferenceHolder.Get().inGameFriendsProvider;
        IFollower person = null;
        var level = 1;

        if (playerSave != null)
        {
            level = playerSave.Level;

            // The loop does not stop at the first hit, so if several entries share the SaveID, the
            // last one wins. With no match, person stays null and the fallbacks in GetFrame and
            // GetBadgesForPlayer apply.
            foreach (var fbPerson in FriendsDataZipper.GetFbAndInGameFriends())
            {
                if (fbPerson.SaveID == playerSave.SaveID)
                {
                    person = fbPerson;
                }
            }
        }

        // The avatar sprite is always the default here, even when a friend was found. The level
        // comes from the save, or is 1 when playerSave is null.
        var data = new PlayerAvatarData
        {
            playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar,
            onClick = null,
            playerLevel = level,
            playerFrame = GetFrame(person),
            helpBadges = GetBadgesForPlayer(person)
        };

        return data;
    }
    
    /// <summary>
    /// person must be non-null: GetFrame and GetBadgesForPlayer tolerate null, but Avatar and Level
    /// are read from it directly. A null Avatar falls back to the default sprite.
    /// </summary>
    public static PlayerAvatarData GetAvatarData(IFollower person)
    {
        
        var data = new PlayerAvatarData
        {
            playerFrame = GetFrame(person),
            playerAvatar = person.Avatar == null ? ResourcesHolder.Get().frameData.defaultAvatar : person.Avatar,
            playerLevel = person.Level,
            helpBadges = GetBadgesForPlayer(person),
            onClick = null
        };

        return data;
    }

    public static PlayerAvatarData GetMarthaData()
    {
        // With this null follower, GetFrame returns the basic frame and GetBadgesForPlayer an
        // empty list. The level is fixed at 100.
        IFollower person = null;
        
        var data = new PlayerAvatarData
        {
            playerFrame = GetFrame(person),
            playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar,
            playerLevel = 100,
            helpBadges = GetBadgesForPlayer(person),
            onClick = null
        };

        return data;
    }
}
