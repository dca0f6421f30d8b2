/*
 * Asset describing one hospital flag: cost and currency, experience, unlock level, flag type, name
 * and name key, in-game sprite, miniature name and route.
 */
using TMPro;
using UnityEngine;

public class HospitalFlagInfo : ScriptableObject
{
    public int assetbundleVersion;
    public int cost;
    public ResourceType currencyType;
    public int exp;
    public string flagName;
    public string flagNameKey;
    public Sprite ingameTexture;
    public string miniature;
    public string route;
    public CustomizableHospitalFlagDatabase.FlagType type;
    public int unlockLevel;
}
