/// <summary>
/// Base tree node that only has ID and pointer to success and failure nodes
/// </summary>
public class TreeBaseNode
{
    public int ID { get; private set; }
    /// <summary>
    /// These references are not set by the code shown; navigation goes through the ID fields.
    /// </summary>
    public TreeBaseNode successNode;
    public TreeBaseNode failureNode;
    /// <summary>
    /// -1 is the marker for no next node, which GetNextNode relies on.
    /// </summary>
    public int successNodeID = -1;
    public int failureNodeID = -1;

    public TreeBaseNode(int ID, int successNodeID, int failureNodeID)
    {
        this.ID = ID;
        this.successNodeID = successNodeID;
        this.failureNodeID = failureNodeID;
    }
}
