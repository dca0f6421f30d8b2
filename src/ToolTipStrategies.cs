/*
 * Base for all tooltip strategies. It clears the shared widget, then applies the size and canvas
 * scale from the data. Overrides call it first and then fill their own parts.
 */
using UnityEngine;

public abstract class ToolTipStrategies
{
    
    public virtual void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        ClearToolTip(toolTip);
        toolTip.SetToolTipSize(data.tooltipSize);
        toolTip.SetCanvasLocalScaleReference(data.canvasLocalScale);
    }
    
    
    
    private void ClearToolTip(ToolTipBaseUI toolTip)
    {
        toolTip.ClearToolTip();
    }
}
