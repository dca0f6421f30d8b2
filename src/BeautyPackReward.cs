/*
 * Pairs a gift reward with a min/max range and turns it into a string of the form
 * "min*max*resourceData" and back. The resource part is written and read by ResourcesSimpleParser
 * with ',' as its separator. SaveToString and Parse are the two ends of that format.
 */
using System;
using UnityEngine;

public class BeautyPackReward
{
    public BeautyPackReward(GiftReward reward, int rangeMin, int rangeMax)
    {
        Reward = reward;
        RangeMax = rangeMax;
        RangeMin = rangeMin;
    }

    public int RangeMin
    {
        get; private set;
    }

    public int RangeMax
    {
        get; private set;
    }

    public GiftReward Reward
    {
        get; private set;
    }

    public string SaveToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        if (Reward != null)
        {
            ResourcesSimpleParser parser = new ResourcesSimpleParser();
            BaseResourceModel model = parser.ConvertToSingle(Reward);
            string saveData = parser.SaveSingle(model, ',');
            // Each bound passes through Checkers.CheckedAmount with limits -1 and int.MaxValue
            // before it is written.
            builder.Append(Checkers.CheckedAmount(RangeMin, -1, int.MaxValue, "BeautyPackReward RangeMin").ToString());
            builder.Append("*");
            builder.Append(Checkers.CheckedAmount(RangeMax, -1, int.MaxValue, "BeautyPackReward RangeMAx").ToString());
            builder.Append("*");
            builder.Append(saveData);

            // Empty resource data gives an empty string, which drops the range text already
            // appended. A null Reward also gives an empty string, because nothing was appended.
            if(string.IsNullOrEmpty(saveData))
                return string.Empty;
        }

        return builder.ToString();
    }

    public static BeautyPackReward Parse(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // Parts 0 and 1 go through int.Parse. Input with fewer than three parts throws when it
            // is indexed.
            string[] arr = str.Split(new char[] { '*' });
            int min = int.Parse(arr[0]);
            int max = int.Parse(arr[1]);
            ResourcesSimpleParser parser = new ResourcesSimpleParser();
            BaseResourceModel saveData = parser.ParseSingle(arr[2], ',');
            if (saveData != null)
            {
                var rewards = saveData.Rewards();
                if (rewards != null && rewards.Count > 0)
                {
                    // Only the first reward is kept.
                    var reward = rewards[0];
                    if (reward != null)
                        return new BeautyPackReward(reward, min, max);
                }
            }
            // Null comes back when the resource text yields no usable reward.
            return null;
        }

        return null;
    }
}
