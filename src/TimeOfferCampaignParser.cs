using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// simple parser for TimeOfferCampaign tree objects
/// </summary>
public static class TimeOfferCampaignParser
{
    /// BASE:
    /// ID:SUCCESS_ID:FAILURE_ID:DECISION_POINTS
    /// DECISION_POINTS: DECISION_POINT_ID_0;DECISION_POINT_ID_1;...
    private static readonly char MAIN_SEPARATOR = ':';
    /// <summary>
    /// Example: "1:2:3:a;b" parses to ID 1, success 2, failure 3, and the decision points a and b.
    /// </summary>
    private static readonly char DECISION_LIST_SEPARATOR = ';';
    private static readonly char NODE_SEPARATOR = '#';

    private enum INDEX
    {
        ID = 0,
        SUCCESS_ID = 1,
        FAILURE_ID = 2,
        DECISION_POINTS = 3,
    }


    /// <summary>
    /// parse single node
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static TimeOfferCampaignNode Parse(string data)
    {
        /// invalid data, return null
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        string[] nodes = data.Split(MAIN_SEPARATOR);
        // At least four ':' fields are required; any extra fields are ignored.
        if (nodes.Length < (int)INDEX.DECISION_POINTS + 1)
        {
            return null;
        }

        // int.Parse throws on bad numbers; TimeOfferCampaignNode.Parse catches this.
        int ID = int.Parse(nodes[(int)INDEX.ID]);
        int successID = int.Parse(nodes[(int)INDEX.SUCCESS_ID]);
        int failureID = int.Parse(nodes[(int)INDEX.FAILURE_ID]);
        string[] decisionPonits = nodes[(int)INDEX.DECISION_POINTS].Split(DECISION_LIST_SEPARATOR);

        return new TimeOfferCampaignNode(ID, successID, failureID, decisionPonits.ToList());
    }

    /// <summary>
    /// parse tree data
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string[] ParseTree(string data)
    {
        /// invalid data, return null
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        // "1:2:3:x#2:-1:-1:y" splits into two node strings; an empty segment later parses to null
        // and is skipped.
        string[] nodes = data.Split(NODE_SEPARATOR);
        return nodes;
    }
}
