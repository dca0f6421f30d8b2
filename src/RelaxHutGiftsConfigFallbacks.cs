/*
 * Groups relax hut gift fallbacks by room tag, each group being a list of generators picked by
 * level, and adds a default used when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelaxHutGiftsConfigFallbacks : ScriptableObject
{
    [Header("Specified Rooms Fallback")]
    public List<RelaxFallback> relaxFallbacks;

    [Header("Default")]
    public RelaxHutGiftsConfigGenerator defaultFallback;

    [System.Serializable]
    public class RelaxFallback
    {
        public string RoomTag;
        public List<RelaxHutGiftsConfigGenerator> fallbacks;
    }
}
