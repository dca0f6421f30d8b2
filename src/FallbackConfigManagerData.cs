/*
 * An asset holding the fallback generators that FallbackConfigManager reads for relax hut gifts,
 * wave gifts and the concierge.
 */
using UnityEngine;

public class FallbackConfigManagerData : ScriptableObject
{
    public RelaxHutGiftsConfigFallbacks relaxHutGiftsConfigFallbacks;
    public WaveGiftsConfigGenerator waveGiftConfigFallback;
    public ConciergeConfigGenerator conciergeConfigFallback;
}
