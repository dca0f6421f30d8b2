using DeltaDNA;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The starter pack offer behind the HUD promo badge. The offer is the image message the
/// starter_pack decision point answers with (DeltaDNAController hands it over through
/// ActivateStarterPack); while one is held the badge shows, and ShowVGP puts it on screen, where its
/// vgp action starts the purchase.
/// </summary>
public class StarterPack
{
    private ImageMessage starterPackMessage;

    /// <summary>
    /// Keeps the message as the current offer, replacing an earlier one.
    /// </summary>
    public void ActivateStarterPack(ImageMessage imageMessage)
    {
        if (imageMessage == null)
        {
            return;
        }
        starterPackMessage = imageMessage;
        Debug.Log("Starter pack activated");
    }

    /// <summary>
    /// True while an offer is held, so the promo badge may show.
    /// </summary>
    public bool CheckForStarterPack()
    {
        return starterPackMessage != null;
    }

    /// <summary>
    /// Shows the held offer and reports the starter pack funnel. With no offer held, the decision
    /// point is asked again so an offer can arrive for the next tap.
    /// </summary>
    public void ShowVGP()
    {
        DeltaDNAController deltaController = AnalyticsController.instance != null ? AnalyticsController.instance.deltaController : DeltaDNAController.instance;
        if (starterPackMessage == null)
        {
            Debug.Log("No starter pack offer is held; asking for one");
            if (deltaController != null)
            {
                deltaController.ReportDecisionPoint(DecisionPoint.starter_pack);
            }
            return;
        }
        starterPackMessage.Show();
        if (deltaController != null)
        {
            deltaController.AddActiveMessage(starterPackMessage, DecisionPoint.starter_pack.ToString());
        }
        if (AnalyticsController.instance != null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (starterPackMessage.Parameters != null && starterPackMessage.Parameters.ContainsKey("iapProduct"))
            {
                parameters.Add("productID", starterPackMessage.Parameters["iapProduct"]);
            }
            AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.StarterPack.ToString(), 0, "StarterPackOpen", parameters);
        }
    }
}
