/*
 * Avatar inputs applied by PlayerAvatarUI.SetPlayerAvatar. The badge list starts empty, and the
 * level starts at 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerAvatarData
{
    public UnityAction onClick;
    public Sprite playerAvatar;
    public Sprite playerFrame;
    public List<HelpBadgeType> helpBadges  = new List<HelpBadgeType>();
    public int playerLevel = 1;
    public string saveID;
}
