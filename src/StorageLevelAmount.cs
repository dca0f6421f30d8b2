/*
 * Per-level storage figures: amount, collection rate, upgrade cost, experience, visual level.
 */
using System;

[Serializable]
public class StorageLevelAmount
{
    public int Amount;
    public int CollectionRate;
    public int Level;
    public int UpgradeCost;
    public int UpgradeExp = 10;
    public int VisualLevel = 1;
}
