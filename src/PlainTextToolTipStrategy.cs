/*
 * Fills a title and a long description. When isUseTranslatedTitle is set, the already translated
 * title is used and LongTextDescriptionKey goes through the translated-description setter;
 * otherwise both values are treated as localisation keys. The long description part is always
 * turned on.
 */
using UnityEngine;

public class PlainTextToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            if (data.isUseTranslatedTitle)
            {
                actualToolTip.SetToolTipTitleTranslated(data.ToolTipTitleTranslated);
                actualToolTip.SetLongDescriptionTextTranslated(data.LongTextDescriptionKey);
            }
            else
            {
                actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
                actualToolTip.SetLongDescriptionText(data.LongTextDescriptionKey);
            }
            actualToolTip.SetLongDescriptionTextActive(true);
        }
    }
}
