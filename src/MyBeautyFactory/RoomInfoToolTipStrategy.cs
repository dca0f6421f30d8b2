/*
 * Shows a title and one long description from LongTextDescriptionKey. The controller uses it for
 * ClientCardTreamentDescription.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class RoomInfoToolTipStrategy : ToolTipStrategies
    {
        public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
        {
            base.SetupToolTip(toolTip, data);
            if (toolTip is DefaultToolTipUI)
            {
                var actualToolTip = toolTip as DefaultToolTipUI;
                actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
                actualToolTip.SetLongDescriptionText(data.LongTextDescriptionKey);
                actualToolTip.SetLongDescriptionTextActive(true);
            }
        }
    }
}
