/*
 * Fallback strategy that only performs the base reset, size and canvas scale.
 */
using UnityEngine;

public class NullToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
    }
}
