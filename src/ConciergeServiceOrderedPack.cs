/*
 * Holds the saved concierge order, a tier and its reward list, and turns it to and from text of
 * the form tier@item%item. Each reward is written through ResourcesSimpleParser and read back as
 * the first reward of the parsed resource. A default pack has tier 0 and no items, which saves as
 * "0@".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static BaseResourceModel;

public class ConciergeServiceOrderedPack
{
    /// <summary>
    /// Keeps the passed list itself as OrderedItems.
    /// </summary>
    private ConciergeServiceOrderedPack(int tierID, List<GiftReward> itemsToOrder)
    {
        this.OrderedItems = itemsToOrder;
        this.TierID = tierID;
    }

    public List<GiftReward> OrderedItems { get; private set; }

    public int TierID { get; private set; }

    /// <summary>
    /// Replaces the contents in place, so the OrderedItems list object stays the same one other
    /// callers hold.
    /// </summary>
    public void OrderItem(int tierID, List<GiftReward> itemsToOrder)
    {
        OrderedItems.Clear();
        OrderedItems.AddRange(itemsToOrder);
        TierID = tierID;
    }

    public string SaveToString()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();

        str.Append(Checkers.CheckedAmount(this.TierID).ToString());
        str.Append("@");

        ResourcesSimpleParser resourceSimpleParser = new ResourcesSimpleParser();

        if (OrderedItems.Count > 0)
        {
            for (int i = 0; i < OrderedItems.Count; i++)
            {
                BaseResourceModel baseResource = resourceSimpleParser.ConvertToSingle(OrderedItems[i]);
                str.Append(resourceSimpleParser.SaveSingle(baseResource));
                if (i < OrderedItems.Count - 1)
                {
                    str.Append("%");
                }
            }
        }

        return str.ToString();
    }

    /// <summary>
    /// A null or empty string leaves the pack unchanged. Items that fail to parse or yield no
    /// rewards are skipped, so the loaded list may be shorter than the saved one.
    /// </summary>
    public void LoadFromString(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] data = str.Split('@');

            // A non-numeric tier throws here, and a string without '@' fails on data[1].
            this.TierID = int.Parse(data[0]);

            // Empty item text loads as an empty list, as an empty pack saves it.
            OrderedItems.Clear();
            if (!string.IsNullOrEmpty(data[1]))
            {
                string[] iets = data[1].Split('%');

                for (int i = 0; i < iets.Length; i++)
                {
                    ResourcesSimpleParser parser = new ResourcesSimpleParser();

                    BaseResourceModel baseResource = parser.ParseSingle(iets[i]);
                    if (baseResource != null)
                    {
                        List<GiftReward> rewards = baseResource.Rewards();
                        if (rewards != null && rewards.Count > 0)
                        {
                            OrderedItems.Add(rewards[0]);
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Only the items are cleared and the tier stays; IsOrderInProgress reads the item count, so
    /// the order then counts as not in progress.
    /// </summary>
    public void ResetOrderedItems()
    {
        if (OrderedItems != null && OrderedItems.Count > 0)
        {
            OrderedItems.Clear();
        }
    }

    public static ConciergeServiceOrderedPack GenerateDefault()
    {
        return new ConciergeServiceOrderedPack(0 ,new List<GiftReward>());
    }
}
