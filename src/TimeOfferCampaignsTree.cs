using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// container for all nodes for given campaign tree
/// </summary>
public class TimeOfferCampaignsTree
{
    private Dictionary<int, TimeOfferCampaignNode> nodes;

    public TimeOfferCampaignsTree(Dictionary<int, TimeOfferCampaignNode> nodes)
    {
        this.nodes = nodes;
    }

    /// <summary>
    /// parse campaign tree
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static TimeOfferCampaignsTree Parse(string data)
    {
        string[] treeNodes = TimeOfferCampaignParser.ParseTree(data);
        if (treeNodes == null)
        {
            return null;
        }
        // Nodes that fail to parse are dropped, so the tree can be partial or even empty.
        Dictionary<int, TimeOfferCampaignNode> nodes = new Dictionary<int, TimeOfferCampaignNode>();
        for (int i = 0; i < treeNodes.Length; i++)
        {
            TimeOfferCampaignNode node = TimeOfferCampaignNode.Parse(treeNodes[i]);
            if (node != null)
            {
                // With duplicate IDs the first node is kept and the later one is only logged.
                if (nodes.ContainsKey(node.ID))
                {
                    Debug.LogError(string.Format("Node with id {0} already exists in dictionary", node.ID));
                }
                else
                {
                    nodes.Add(node.ID, node);
                }
            }
        }

        return new TimeOfferCampaignsTree(nodes);
    }

    /// <summary>
    /// Returns node
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public TimeOfferCampaignNode GetNodeAfterConversion(int ID)
    {
        return GetNextNode(ID, true);
    }

    /// <summary>
    /// Returns node if there was no conversion
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public TimeOfferCampaignNode GetNodeAfterNoConversion(int ID)
    {
        return GetNextNode(ID, false);
    }

    private TimeOfferCampaignNode GetNextNode(int ID, bool afterSuccessConversion)
    {
        TimeOfferCampaignNode node = GetNodeByID(ID);
        if (node == null)
        {
            return null;
        }
        // The ID -1 ends the branch, so the offer campaign finishes on that path.
        int nextNodeID = afterSuccessConversion ? node.successNodeID : node.failureNodeID;
        /// if -1 then return null
        if (nextNodeID == -1)
        {
            return null;
        }

        // An ID that points to a node not in the tree is logged and treated the same as an end.
        TimeOfferCampaignNode nextNode = GetNodeByID(nextNodeID);
        if (nextNode == null)
        {
            Debug.LogError(string.Format("There is no node in tree with ID: {0}", nextNodeID));
        }
        return nextNode;
    }

    public TimeOfferCampaignNode GetNodeByID(int ID)
    {
        return nodes.ContainsKey(ID) ? nodes[ID] : null;
    }

    /// <summary>
    /// returns node with lowest ID value
    /// </summary>
    /// <returns></returns>
    public TimeOfferCampaignNode GetStartingNode()
    {
        // The lowest ID is the root. A tree whose only node has ID int.MaxValue is treated as
        // empty.
        int id = int.MaxValue;
        foreach (var item in nodes)
        {
            if (item.Key < id)
            {
                id = item.Key;
            }
        }
        /// return null if there is no node
        return id == int.MaxValue ? null : GetNodeByID(id);
    }
}
