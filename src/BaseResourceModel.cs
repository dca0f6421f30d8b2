/*
 * Base for resource models whose kind is set once at construction and never reassigned afterward.
 */
using System.Collections.Generic;

public abstract class BaseResourceModel
{
    public enum Resource
    {
        Coin,
        Diamond,
        Medicine,
        MostRequiredItem
    }
    
    public readonly Resource resourceType;
    
    public BaseResourceModel(Resource resourceType)
    {
        this.resourceType = resourceType;
    }
    
    /// <summary>
    /// Each subclass decides which gift rewards it yields.
    /// </summary>
    public abstract List<GiftReward> Rewards();
}
