/*
 * Holds inspector references to popups, the HUD and the fade objects, reachable through the static
 * get field set in Awake. The main HUD is shown or hidden by toggling its GameObject.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MireTra;

public class UIController_MBF : MonoBehaviour {

    /// <summary>
    /// Null until an instance's Awake has run. If there are several instances, the last one to wake
    /// is kept.
    /// </summary>
    public static UIController_MBF get;

    [Header("PopUps")]
    public RotatePopup RotatePopup;
    public ShopInitializer ShopInitializer;
    public HUDPanelUI HUDPanelUI;
    public MarketInitializer MarketInitializer;
    public GlobalOfferInitializer GlobalOfferInitializer;
    public EditOfferInitializer EditOfferInitializer;
    public CreateOfferInitializer CreateOfferInitializer;
    public SocialInitializer SocialInitializer;
    public MailboxInitializer MailboxInitializer;
    public FindFriendsScreenController FindFriendScreen;
    public StorageInitializer StorageInitializer;
    public UpgradeInitializer UpgradeInitializer;
    public NotEnoughResourcesInitializer NotEnoughResourcesInitializer;
    public IAPShopUI IAPShopUI;
    public LevelUpScreenInitializer LevelUpInitializer;
    public LoginToFacebookPopupInitializer LoginToFacebookInitializer;
    public SettingsPopupInitializer SettingsInitializer;
    public StorageFullInitializer StorageFullInitializer;
    public ExpandPopupInitializer ExpandInitializer;
    public QuestScreenInitializer QuestScreenInitializer;
    public GameObject FullScreenBG;
    public FadeController Fade;

    void Awake ()
    {
        get = this;
    }

    public void HideMainUI()
    {
        HUDPanelUI.gameObject.SetActive(false);
    }

    public void ShowMainUI()
    {
        HUDPanelUI.gameObject.SetActive(true);
    }
}
