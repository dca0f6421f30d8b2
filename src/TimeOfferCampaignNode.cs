using System;
using System.Collections.Generic;

/// <summary>
/// Represationt bouth time offer campaign and special offers
/// </summary>
public class TimeOfferCampaignNode : TreeBaseNode
{
    /// <summary>
    /// DecisionPoints is stored by reference; changes made by the caller afterwards are visible
    /// here.
    /// </summary>
    public TimeOfferCampaignNode(int ID, int successNodeID, int failureNodeID, List<string> DecisionPoints) : base(
       ID, successNodeID, failureNodeID)
    {
        this.DecisionPoints = DecisionPoints;
    }

    /// <summary>
    /// Returns list of decision points for given campaign identifier
    /// </summary>
    public List<string> DecisionPoints { get; private set; }

    /// <summary>
    /// Parse node with given data
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static TimeOfferCampaignNode Parse(string data)
    {
        // Any parse error, such as a non-integer ID, is logged and turned into null so that one
        // bad node does not abort the whole tree.
        try
        {
            return TimeOfferCampaignParser.Parse(data);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(string.Format("Failure parsing node: {0}, with config: {1}", ex.Message, data));
            return null;
        }
    }

    public void SetParameters(Dictionary<string, object> parameters)
    {
    }
}
