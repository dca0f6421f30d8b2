/// <summary>
/// Tooltip size steps from Small at 0 to Large at 3, given dimensions through ToolTipSizeData.
/// </summary>
public enum ToolTipSize
{
    Small = 0,
    Normal = 1,
    Big = 2,
    Large = 3,
}
