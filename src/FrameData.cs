using UnityEngine;

/// <summary>
/// The player pictures used when a player has none of their own: the default avatar and the
/// basic frame around it.
/// </summary>
[System.Serializable]
public class FrameData
{
    public Sprite defaultAvatar;
    public Sprite basicFrame;
}
