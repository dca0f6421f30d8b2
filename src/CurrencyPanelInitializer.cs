/*
 * Shows the player's diamond or coin balance from GameState on a currency panel and makes the
 * panel's button open the in-app shop on the matching section. The shop opens only once the
 * purchase controller reports it is initialized; otherwise message 55 is shown.
 */
using UnityEngine.Events;

public class CurrencyPanelInitializer
{
	public static void SetDiamondPanel(CurrencyPanelUI currencyPanel)
	{
		currencyPanel.SetAmountText(GameState.Get().DiamondAmount.ToString());
		currencyPanel.SetPanelButton(() =>
		{
			SetCurrencyButton(IAPShopSection.sectionDiamonds);
		});
	}

	public static void SetCoinPanel(CurrencyPanelUI currencyPanel)
	{
		currencyPanel.SetAmountText(GameState.Get().CoinAmount.ToString());
		currencyPanel.SetPanelButton(() => 
		{
			SetCurrencyButton(IAPShopSection.sectionCoins);
		});
	}

	private static void SetCurrencyButton(IAPShopSection type)
	{
		// The shop section is set through Open before the panel is shown, and the funnel step is
		// reported afterwards.
		if (IAPController.instance.IsInitialized())
		{
			var iapShopPanel = UIManager.onGetPanelReference(UiPanel.IAPShopPopup);
			var IAPShopUI = iapShopPanel.GetComponent<MyBeautyFactory.IAPShopUI>();
			IAPShopUI.Open(type, null);
			UIManager.onShowPanel(UiPanel.IAPShopPopup);
			AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
			AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString());
		}
		else
		{
			MessageController.instance.ShowMessage(55);
		}
	}
}
