/*
 * Fetches fallback config data through the fallbackConfigManagerData held by ResourcesHolder.
 * Concierge and wave gift data come straight from their generators' GetFallback. Relax hut gift
 * data is chosen by room tag and level, with a default generator used when nothing matches.
 */
using UnityEngine;

public class FallbackConfigManager
{
    public FallbackConfigManager()
    {
    }

    /// <summary>
    /// Scans every entry whose RoomTag equals roomTag, using an ordinal comparison. Within a
    /// matching entry it keeps the last fallback in list order whose level is at or below the
    /// requested one; with levels 1, 5 and 10 and a request for level 7, it picks the level-5
    /// entry. If an entry has no qualifying level, the scan continues to later entries with the
    /// same tag.
    /// </summary>
    public static RelaxHutGiftsConfigGenerator.Data GetRelaxHutGiftForTreatment(int level, string roomTag)
    {
        var _fallbackConfigManagerData = ResourcesHolder.Get().fallbackConfigManagerData;
        
        var fallbacks = _fallbackConfigManagerData.relaxHutGiftsConfigFallbacks;

        if(fallbacks.relaxFallbacks != null && fallbacks.relaxFallbacks.Count > 0)
        {
            for(int i = 0; i < fallbacks.relaxFallbacks.Count; i++)
            {
                if(string.Equals(fallbacks.relaxFallbacks[i].RoomTag, roomTag))
                {
                    var relaxFallback = fallbacks.relaxFallbacks[i];
                    if(relaxFallback.fallbacks != null && relaxFallback.fallbacks.Count > 0)
                    {
                        var _index = -1;
                        for(int j = 0; j < relaxFallback.fallbacks.Count; j++)
                        {
                            if(relaxFallback.fallbacks[j].level <= level)
                            {
                                _index = j;
                            }
                        }

                        if(_index != -1)
                        {
                            return relaxFallback.fallbacks[_index].GetFallback();
                        }
                    }
                }
            }
        }

        return fallbacks.defaultFallback.GetFallback();
    }

    public static WaveGiftsConfigGenerator.Data GetWaveGiftData()
    {
        var _fallbackConfigManagerData = ResourcesHolder.Get().fallbackConfigManagerData;

        var fallback = _fallbackConfigManagerData.waveGiftConfigFallback;
        return fallback.GetFallback();
    }

    public static ConciergeConfigGenerator.Data GetConciergeConfigData()
    {
        var _fallbackConfigManagerData = ResourcesHolder.Get().fallbackConfigManagerData;

        var fallback = _fallbackConfigManagerData.conciergeConfigFallback;
        return fallback.GetFallback();
    }

}
