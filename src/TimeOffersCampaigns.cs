/*
 * Holds one parsed TimeOfferCampaignsTree for each parameter whose key starts with "totree_",
 * stored under that full key, such as "totree_one".
 */
using System.Collections.Generic;

public static class TimeOffersCampaigns
{
    private static readonly string PARAM_PREFIX = "totree_";

    public static Dictionary<string, TimeOfferCampaignsTree> trees = new Dictionary<string, TimeOfferCampaignsTree>();

    /// <summary>
    /// Initialize trees data
    /// </summary>
    /// <param name="parameters"></param>
    public static void InitializeTrees(Dictionary<string, object> parameters)
    {
        if (trees == null)
        {
            trees = new Dictionary<string, TimeOfferCampaignsTree>();
        }
        // Null parameters return before Clear, so the earlier trees are kept.
        if (parameters == null)
        {
            return;
        }
        trees.Clear();
        foreach (var p in parameters)
        {
            if (p.Key.StartsWith(PARAM_PREFIX) && !trees.ContainsKey(p.Key))
            {
                TimeOfferCampaignsTree decisionTree = TimeOfferCampaignsTree.Parse(p.Value.ToString());
                // Values that parse to no tree, such as an empty string, are dropped.
                if (decisionTree != null)
                {
                    trees.Add(p.Key, decisionTree);
                }
            }
        }
    }
}
