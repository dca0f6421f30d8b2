using UnityEngine;

/// <summary>
/// Keeps the state of the remote campaigns loaded in this session. It is cleared before a new
/// round of configs is requested, so the campaigns of that round replace the old ones.
/// </summary>
public class CampaignController
{
    private static CampaignController instance;

    private CampaignData campaignData = new CampaignData();

    public static CampaignController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CampaignController();
            }
            return instance;
        }
    }

    /// <summary>
    /// Forgets the loaded campaigns and puts the campaign switches back to their defaults.
    /// </summary>
    public void ResetCampaignController()
    {
        Debug.Log("Campaigns reset: " + campaignData.campaignDataIds.Count + " campaigns dropped");
        campaignData = new CampaignData();
        CampaignConfig.hintSystemEnabled = true;
    }
}
