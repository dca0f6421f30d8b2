using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// The cinema billboard of the spa: a tap opens the cinema popup, whose confirm plays the
/// billboard's rewarded ad. Once the ad was watched to the end the cinema popup opens again with its
/// reward to collect; when no ad can be shown it opens with nothing to watch.
/// </summary>
public class BillboardAd : MonoBehaviour
{
    public void OnClick()
    {
        CinemaInitializer cinema = GetCinema();
        if (cinema != null && AdsController.instance.IsAdOfferAvailable(AdsController.AdType.rewarded_ad_billboard))
        {
            cinema.Initialize();
        }
        else if (cinema != null)
        {
            cinema.Open();
            cinema.ShowNoVideoContentCoin();
        }
    }

    private void OnMouseUpAsButton()
    {
        OnClick();
    }

    public void ShowRewardedAd()
    {
        AdsController.instance.SetActionAfterAdFinished(OnAdWatched);
        AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_billboard, LoaderController.CloseLoader, exception =>
        {
            LoaderController.CloseLoader();
            Debug.LogWarning("Billboard ad not shown: " + exception.Message);
            CinemaInitializer cinema = GetCinema();
            if (cinema != null)
            {
                cinema.Open();
                cinema.ShowNoVideoContentCoin();
            }
        });
    }

    private void OnAdWatched()
    {
        CinemaInitializer cinema = GetCinema();
        if (cinema == null)
        {
            Debug.LogWarning("Billboard ad watched, but the cinema popup is not in the scene");
            return;
        }
        cinema.Open();
        cinema.ShowRewardContent();
    }

    private static CinemaInitializer GetCinema()
    {
        GameObject panel = UIManager.onGetPanelReference(UiPanel.CinemaPopup);
        return panel != null ? panel.GetComponent<CinemaInitializer>() : null;
    }
}
