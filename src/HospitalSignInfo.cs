/*
 * Asset describing one hospital sign: cost and currency, experience, unlock level, sign type, name
 * and name key, miniature sprite and route.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class HospitalSignInfo : ScriptableObject
{
    public int assetbundleVersion;
    public int cost;
    public ResourceType currencyType;
    public int exp;
    public Sprite miniature;
    public string route;
    public string signName;
    public string signNameKey;
    public CustomizableHospitalSignDatabase.SignType type;
    public int unlockLevel;
}
