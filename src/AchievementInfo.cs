using UnityEngine;

/// <summary>
/// One achievement entry of the AchievementDatabase asset.
/// </summary>
public class AchievementInfo : ScriptableObject
{
}
