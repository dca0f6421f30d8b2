/*
 * Asset that holds a serialized list of achievement entries, with no lookup logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementDatabase : ScriptableObject
{
	public List<AchievementInfo> AchievementItem;
}
