using System;

/// <summary>
/// An amount of one currency given as a level-up gift (coins, diamonds, vouchers or experience).
/// </summary>
[Serializable]
public class GiftedResources
{
    public ResourceType type;
    public int amount;
}
