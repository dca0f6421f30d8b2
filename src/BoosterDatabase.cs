using System;
using UnityEngine;

/// <summary>
/// The boosters a reward can give, by booster id (the index in boosters).
/// </summary>
public class BoosterDatabase : ScriptableObject
{
    [Serializable]
    public class BoosterInfo
    {
        public Sprite icon;
    }

    public BoosterInfo[] boosters = new BoosterInfo[0];
}
