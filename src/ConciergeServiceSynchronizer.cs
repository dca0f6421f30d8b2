/*
 * Owns the concierge save data through a lazily created shared instance and exposes it read-only
 * to the rest of the game. Save text is "timer!c1@c2@c3!pack!", where the counters are orders per
 * tier and the pack text comes from ConciergeServiceOrderedPack. Besides loading, MakeOrder,
 * SpeedUpOrder and ResetOrderedItems are the only writers of the live state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static BaseResourceModel;

public class ConciergeServiceSynchronizer
{
    ConciergeServiceSaveData data = new ConciergeServiceSaveData();

    static ConciergeServiceSynchronizer instance;

    public int CurrentServiceTimer
    {
        get { return data.currentServiceTimer; }
        private set { }
    }

    public int CurrentServiceTier
    {
        get { return data.orderedPack.TierID; }
        private set { }
    }

    public bool IsOrderInProgress
    {
        get { return data.orderedPack.OrderedItems.Count > 0; }
        private set { }
    }

    /// <summary>
    /// Counts 1 as well as 0, because MakeOrder raises the counter when the order is placed, so
    /// during the first order the total is already 1.
    /// </summary>
    public bool IsFirstOrder
    {
        get
        {
            int orders = 0;
            if (data.orderCounter != null)
            {
                foreach (KeyValuePair<int, int> pair in data.orderCounter)
                {
                    orders += pair.Value;
                }
            }
            return orders == 0 || orders == 1;
        }
        private set { }
    }

    public int OrderCounter
    {
        get
        {
            int orders = 0;
            if (data.orderCounter != null)
            {
                foreach (KeyValuePair<int, int> pair in data.orderCounter)
                {
                    orders += pair.Value;
                }
            }
            return orders;
        }
        private set { }
    }

    /// <summary>
    /// Created on first access; every later access returns that same object.
    /// </summary>
    public static ConciergeServiceSynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ConciergeServiceSynchronizer();
            }
            return instance;
        }
    }

    public string SaveToString()
    {
        StringBuilder str = new StringBuilder();
        str.Append(data.currentServiceTimer);
        str.Append("!");
        for (int i = 1; i <= ConciergeServiceSaveData.TIERS_NUMBER; i++)
        {
            str.Append(Checkers.CheckedAmount(data.orderCounter[i]).ToString());
            if (i < ConciergeServiceSaveData.TIERS_NUMBER)
            {
                str.Append("@");
            }
        }
        str.Append("!");
        str.Append(data.orderedPack.SaveToString());
        // The trailing '!' means Split gives four parts on load, of which only the first three are
        // read.
        str.Append("!");

        return str.ToString();
    }

    public void LoadFromString(string saveString)
    {
        if (!string.IsNullOrEmpty(saveString))
        {
            string[] dataStrings = saveString.Split('!');

            data.currentServiceTimer = int.Parse(dataStrings[0]);

            string[] dataOfOrders = dataStrings[1].Split('@');
            // Counters are replaced only when exactly three are present. Otherwise the current
            // counts stay, while the timer and pack still load.
            if (dataOfOrders.Length == ConciergeServiceSaveData.TIERS_NUMBER)
            {
                data.orderCounter.Clear();
                for (int i = 0; i < dataOfOrders.Length; i++)
                {
                    data.orderCounter.Add(i+1, int.Parse(dataOfOrders[i]));
                }
            }

            data.orderedPack.LoadFromString(dataStrings[2]);
        }
    }

    /// <summary>
    /// tierID must be 1, 2 or 3, the counter keys; any other value makes the dictionary indexer
    /// throw before anything changes.
    /// </summary>
    public void MakeOrder(int tierID, List<GiftReward> itemsToOrder)
    {
        data.orderCounter[tierID]++;

        data.currentServiceTimer = Convert.ToInt32(ServerTime.getTime());

        data.orderedPack.OrderItem(tierID, itemsToOrder);
    }

    public List<GiftReward> GetOrderedItems()
    {
        return data.orderedPack.OrderedItems;
    }

    public void ResetOrderedItems()
    {
        if (data.orderedPack != null)
        {
            data.orderedPack.ResetOrderedItems();
        }
        UnityEngine.Debug.LogError("Reset Ordered Items");
    }

    /// <summary>
    /// Only the timer is reset and the items stay, so the order reads as ready to collect rather
    /// than empty.
    /// </summary>
    public void SpeedUpOrder()
    {
        data.currentServiceTimer = 0;
    }
}
