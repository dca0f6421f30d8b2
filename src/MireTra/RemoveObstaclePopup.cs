using UnityEngine;
using I2.Loc;
using TMPro;
using System.Collections.Generic;
using Hospital;
using IsoEngine;
using MyBeautyFactory;

namespace MireTra
{
	/// <summary>
	/// This class is inherit from UIElement_MBF.
	/// </summary>
	public class RemoveObstaclePopup : UIElement_MBF
	{
		#region Public fields

		[SerializeField]
		private TextMeshProUGUI costText;

		[SerializeField]
		public GameObject buyWithDiamondsButton;

		[SerializeField]
		public GameObject acceptRemovingButton;

#endregion

		#region Private fields

		/// <summary>
		/// The obstacle tool slots manager.
		/// </summary>
		[SerializeField]
		private ObstacleToolSlotsManager obstacleToolSlotsManager;

		/// <summary>
		/// The RotatableObject instance.
		/// </summary>
		private RotatableObject rotatable;

		/// <summary>
		/// The RotatableSimpleController instance.
		/// </summary>
		private RotatableSimpleController controller;

		/// <summary>
		/// The "name-amount" pairs dictionary. 
		/// </summary>
		private Dictionary<ObstacleType, int> requiredAmount;

		/// <summary>
		/// The diamond cost int.
		/// </summary>
		private int diamondCost;

		/// <summary>
		/// The action to be taken after the action has been done.
		/// </summary>
		private SimpleUI.OnEvent onBuy;

		/// <summary>
		/// The action to be taken after cancelling an action.
		/// </summary>
		private SimpleUI.OnEvent onCancel;

		private Color startingColor = new Color(78, 168, 208, 255);
#endregion

#region Public methods

		/// <summary>
		/// Opens the popup taking a RotatableObject, a RotatableSimpleController,
		/// a list of Vector2i positions to clear, a confirmation event and a cancel event.
		/// </summary>
		public void Open(RotatableObject rotatable, RotatableSimpleController controller, List<Vector2i> objToRemove, SimpleUI.OnEvent onBuy, SimpleUI.OnEvent onCancel)
		{
			this.rotatable = rotatable;
			this.controller = controller;
			this.onBuy = onBuy;
			this.onCancel = onCancel;

			requiredAmount = new Dictionary<ObstacleType, int>();
			diamondCost = 0;

			SetLayout(objToRemove);

			base.Open();
		}

		/// <Summary>
		/// Sets the layout.
		/// </Summary>
		private void SetLayout(List<Vector2i> objToRemove)
		{
			Dictionary<ObstacleType, int> temp = new Dictionary<ObstacleType, int>();
			Dictionary<ObstacleType, int> note = new Dictionary<ObstacleType, int>();

			temp = new Dictionary<ObstacleType, int>();
			// Counts how many obstacles of each type lie on the given positions.
			for (int i = 0; i < objToRemove.Count; i++)
			{
				ObstacleType type = ((RemovableDecorationInfo)HospitalAreasMapController.Map.GetRotatableObject(objToRemove[i]).GetRoomInfo()).removeType;
				
				int val = 1;
				// TryGetValue resets val to 0 on a miss, so the else branch adds 1 on its own.
				if (temp.TryGetValue(type, out val))
				{
					val++;
					temp.Remove(type);
					temp.Add(type, val);
				}
				else
				{
					temp.Add(type, 1);
				}
			}

			foreach (var item in temp.Keys)
			{
				MedicineRef toolToFind = item.GetObstacleRemovalTool();
				int amountToRemove = 0;
				temp.TryGetValue(item, out amountToRemove);

				int actualAmount = GameState.Get().GetCureCount(toolToFind);
				StorageItemData data = new StorageItemData();
				data.ItemImage = ResourcesHolder.Get().GetSpriteForCure(toolToFind);
				data.viewStrategy = new MissingItemViewStrategy();
				data.ItemAmount = actualAmount;
				data.ItemsRequired = amountToRemove;
				data.IsCommon = false;

				if (actualAmount < amountToRemove)
				{
					// Each missing tool costs its DiamondPrice; for example 3 needed, 1 owned and
					// a price of 5 gives 5 * (3 - 1) = 10 diamonds.
					diamondCost += ResourcesHolder.Get().medicines.cures[(int)toolToFind.type].medicines[toolToFind.id].DiamondPrice * (amountToRemove - GameState.Get().GetCureCount(toolToFind));
					// Only owned tools are taken from storage later; the missing ones are paid for
					// with diamonds.
					amountToRemove = actualAmount;
				}

				obstacleToolSlotsManager.AddView(data);
				// Open builds a fresh dictionary first, so Add never meets a duplicate key here.
				requiredAmount.Add(item, amountToRemove);
			}

			// A cost of zero means every tool is owned, so the plain accept button is shown
			// instead of the diamond one.
			if (diamondCost != 0)
			{
				buyWithDiamondsButton.GetComponentInChildren<TextMeshProUGUI>(true).text = diamondCost.ToString();
				buyWithDiamondsButton.SetActive(true);
				acceptRemovingButton.SetActive(false);
			}
			else
			{
				buyWithDiamondsButton.SetActive(false);
				acceptRemovingButton.SetActive(true);
			}
		}

		/// <Summary>
		/// The exit method
		/// </Summary>
		public override void Exit()
		{
			obstacleToolSlotsManager.ClearScroll();
			base.Exit();

			UIManager.onClosePanel(UiPanel.RemoveObstacleUI);
		}

		/// <Summary>
		/// The accept button method.
		/// </Summary>
		public void AcceptPosition()
		{
			// The price is read back from the button label, so the label must hold the plain
			// number SetLayout wrote.
			if (buyWithDiamondsButton.activeSelf && GameState.Get().DiamondAmount < int.Parse(buyWithDiamondsButton.GetComponentInChildren<TextMeshProUGUI>().text))
			{
				RejectBuilding();

				// Without an initialized store there is nowhere to buy diamonds, so a message is
				// shown instead.
				if (IAPController.instance.IsInitialized())
				{
					IAPShopUI shop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
					shop.Open(IAPShopSection.sectionDiamonds);
					UIManager.onShowPanel(UiPanel.IAPShopPopup);
					AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
					AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString(), null);
				}
				else
					MessageController.instance.ShowMessage(55);

				return;
			}

			// Tools are taken only after the diamond check passes, so a rejected purchase leaves
			// storage untouched.
			foreach (var item in requiredAmount.Keys)
			{
				MedicineRef cureToFind = item.GetObstacleRemovalTool();
				int amountToRemove = 0;
				requiredAmount.TryGetValue(item, out amountToRemove);

				GameState.Get().GetCure(cureToFind,amountToRemove,EconomySource.Obstacle);
			}

			if (buyWithDiamondsButton.activeSelf)
			{
				GameState.Get().RemoveDiamonds(int.Parse(buyWithDiamondsButton.GetComponentInChildren<TextMeshProUGUI>().text), EconomySource.MissingResourcesObstacle);
			}

			// The popup closes before onBuy runs, so the callback sees the edit mode flag already
			// cleared by OnDisable.
			Exit();
			onBuy();
		}

		/// <Summary>
		/// The reject building method.
		/// </Summary>
		public void RejectBuilding()
		{
			Exit();
			onCancel();
		}

		/// <Summary>
		/// Raises the enable event.
		/// </Summary>
		public void OnEnable()
		{
			// The map stays in edit mode for as long as this popup is active.
			HospitalAreasMapController.isInEditMode = true;
		}

		/// <Summary>
		/// Raises the disable event.
		/// </Summary>
		public void OnDisable()
		{
			HospitalAreasMapController.isInEditMode = false;
		}

#endregion
	}
}
