/*
 * Configures a treatment tooltip with a term-translated title. If treatmentToolTipData has rows,
 * it clears the grid and adds each row, sending enhancement medicines to the separate enhancement
 * section. It then shows the XP and coin rewards and the grid. A null or empty list shows the
 * missing-treatment icon and text instead, with no rewards.
 */
using SmartUI;
using UnityEngine;

public class TreatmentToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            actualToolTip.SetToolTipTitleTranslatedWithTerm(data.ToolTipTitleKey);
            if (data.treatmentToolTipData != null && data.treatmentToolTipData.Count > 0)
            {
                actualToolTip.GetTreatmentGridLayoutManager().ClearScroll();
                foreach (var prerequisites in data.treatmentToolTipData)
                {
                    // Enhancement rows go under the manager's enhancement content, and continue
                    // skips the regular AddView.
                    if (prerequisites.isEnhancementMed)
                    {
                        actualToolTip.GetTreatmentGridLayoutManager().AddViewEnhancement(prerequisites);
                        continue;
                    }
                    actualToolTip.GetTreatmentGridLayoutManager().AddView(prerequisites);
                }
                
                actualToolTip.SetExpReward(data.ExpReward);
                actualToolTip.SetCoinReward(data.CoinReward);
            
                actualToolTip.SetExpCoinPanelViewActive(true);
                actualToolTip.SetTreatmentToolTipGridLayoutVisible(true);
            }
            else
            {
                actualToolTip.SetMissingTreatmentIcon(data.missingTreatmentIcon);
                
                actualToolTip.SetMissingTreatmentTextActive(true);
                actualToolTip.SetMissingTreatmentIconActive(true);
                actualToolTip.SetMissingTreatmentText();
            }
            
        }
    }
}
