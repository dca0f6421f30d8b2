/*
 * Fills the shared tooltip for a client card. The base reset runs first. If the widget is a
 * DefaultToolTipUI, the client grid is refilled with one view per clientToolTipData entry, and the
 * title, coin reward and XP reward are set. Star slots appear only for multi-step treatments.
 */
using SmartUI;
using UnityEngine;

public class ClientToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            actualToolTip.GetClientGridLayoutManager().ClearScroll();
            // clientToolTipData must be non-null here, because a foreach over null throws.
            foreach (var prerequisites in data.clientToolTipData)
            {
                actualToolTip.GetClientGridLayoutManager().AddView(prerequisites);
            }

            actualToolTip.SetToolTipTitleTranslated(data.ToolTipTitleTranslated);
            actualToolTip.SetCoinReward(data.CoinReward);
            actualToolTip.SetExpReward(data.ExpReward);

            // The grid size is set to the no-star layout first, so the value only becomes true
            // below when stars are shown. For example, max 3 with done 1 gives three slots with
            // one lit; max 1 shows no stars.
            actualToolTip.SetClientLayoutGridSize(false);
            if (data.ClientTreatmentMaxAmount > 1)
            {
                actualToolTip.SetMaxAmountOfStarsSlots(data.ClientTreatmentMaxAmount);
                actualToolTip.SetAmountOfStarsActive(data.ClientCurrentTreatmentDoneAmount);
                actualToolTip.SetStarObjectsActive(true);
                actualToolTip.SetClientLayoutGridSize(true);
            }
            actualToolTip.SetExpCoinPanelViewActive(true);
            actualToolTip.SetClientToolTipGridLayoutVisible(true);
        }
    }
}
