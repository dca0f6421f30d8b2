/*
 * Drives the popup shown while a rotatable object is being placed or edited: Open caches the
 * object, its controller, its start tile and its stored and built counts from GameState, then lays
 * out title, name, price and counter. The buttons then go through the controller's StopDragging
 * with two callbacks, and isActionBlocked stops a second action once one has begun.
 * hasMadeAnyActions tells OnDisable whether it must still reject the placement itself. While
 * enabled, the popup also rejects the placement when the IAP shop or level-up screen opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using IsoEngine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RotatePopup : UIElement_MBF
{
	[SerializeField]
	private TextMeshProUGUI rotatableName;
	[SerializeField]
	private TextMeshProUGUI costText;
	[SerializeField]
	private Localize titleText;
	[SerializeField]
	private TextMeshProUGUI amountCounter;
	[SerializeField]
	private GameObject storeButton;
	[SerializeField]
	private GameObject rotateButton;
	[SerializeField]
	public CustomButton acceptButton;
	[SerializeField]
	private GameObject storageIcon;
	[SerializeField]
	private GameObject infinityIcon;
	[SerializeField]
	private GameObject currencyObject;
	[SerializeField]
	private GameObject coinPic;
	[SerializeField]
	private GameObject diamondPic;

	private RotatableObject rotatable;

	private RotatableSimpleController controller;

	private Vector2i startPos;

	private int storeAmount;

	private int buildedAmount;

	private bool isActionBlocked;

	private bool hasMadeAnyActions;

	public void Open(RotatableObject rotatable, RotatableSimpleController controller)
	{
		this.rotatable = rotatable;
		this.controller = controller;
		isActionBlocked = false;
		hasMadeAnyActions = false;
		startPos = this.rotatable.position;
		// A tag missing from either dictionary counts as zero.
		storeAmount = ((!GameState.StoredObjects.ContainsKey(rotatable.Tag)) ? 0 : GameState.StoredObjects[rotatable.Tag]);
		buildedAmount = ((!GameState.BuildedObjects.ContainsKey(rotatable.Tag)) ? 0 : GameState.BuildedObjects[rotatable.Tag]);
		SetLayout();
		base.Open();
		// Unity cannot start a coroutine on an inactive GameObject, so the accept button is only
		// enabled when Open left the popup active.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(SetInteractable());
		}
	}

	private IEnumerator SetInteractable()
	{
		// Enabling the accept button is held off until the end of the frame.
		yield return new WaitForEndOfFrame();
		if (acceptButton != null)
		{
			acceptButton.SetInteractable(true);
		}
	}

	private void SetLayout()
	{
		// Everything optional is hidden first so that each branch below only switches on what it
		// needs.
		currencyObject.SetActive(false);
		storeButton.SetActive(false);
		coinPic.SetActive(false);
		diamondPic.SetActive(false);
		storageIcon.gameObject.SetActive(false);
		infinityIcon.gameObject.SetActive(false);
		BaseRoomInfo baseRoomInfo = rotatable.GetBaseRoomInfo();
		if (baseRoomInfo is ShopRoomInfo)
		{
			ShopRoomInfo shopRoomInfo = (ShopRoomInfo)baseRoomInfo;
			rotatableName.text = ScriptLocalization.Get(shopRoomInfo.ShopTitle);
			if (rotatable.state == ObjectState.Fresh && storeAmount == 0)
			{
				currencyObject.SetActive(true);
				titleText.SetTerm("ROTATE_BUY");
				if (shopRoomInfo.Cost > 0)
				{
					currencyObject.SetActive(true);
					costText.text = GetCoinCost(shopRoomInfo).ToString();
					storageIcon.gameObject.SetActive(false);
					coinPic.SetActive(true);
				}
				else if (shopRoomInfo.costInDiamonds > 0)
				{
					currencyObject.SetActive(true);
					costText.text = shopRoomInfo.costInDiamonds.ToString();
					storageIcon.gameObject.SetActive(false);
					diamondPic.SetActive(true);
				}
				else
				{
					currencyObject.SetActive(true);
					costText.text = ScriptLocalization.Get("FREE");
				}
				SetAmount(shopRoomInfo, true);
			}
			else
			{
				titleText.SetTerm("ROTATE_EDIT");
				SetAmount(shopRoomInfo, false);
			}
		}
		else
		{
			titleText.SetTerm("ROTATE_EDIT");
			// Any room info that is not a ShopRoomInfo is cast to ProductionMachineInfo here.
			rotatableName.text = ScriptLocalization.Get(((ProductionMachineInfo)baseRoomInfo).BuildingName);
			if (rotatable.state == ObjectState.Fresh)
			{
				// The counter shows buildedAmount minus one against the level cap, so 3 built with
				// a cap of 5 reads "2/5".
				amountCounter.text = $"{buildedAmount - 1}/{baseRoomInfo.GetMaxAmountOnLvl(GameState.Get().actualLevel)}";
			}
			else
			{
				amountCounter.text = string.Empty;
			}
		}
		// Decorations override the shop layout above: placed ones get the store button and lose
		// the counter, while others show the currency area and the infinity icon, plus the stored
		// count when some are stored.
		if (rotatable.GetTypeOfInfos() == typeof(DecorationInfo))
		{
			ShopRoomInfo shopRoomInfo2 = (ShopRoomInfo)baseRoomInfo;
			if (!(rotatable is ResourceSpawnerDecoration))
			{
				if (rotatable.state != 0)
				{
					storeButton.SetActive(true);
					amountCounter.text = string.Empty;
					titleText.SetTerm("ROTATE_EDIT");
				}
				else
				{
					currencyObject.SetActive(true);
					if (storeAmount > 0)
					{
						titleText.SetTerm("ROTATE_STORE");
						storageIcon.SetActive(true);
						costText.text = storeAmount.ToString();
						rotatableName.text = ScriptLocalization.Get(shopRoomInfo2.ShopTitle);
					}
					infinityIcon.gameObject.SetActive(true);
					amountCounter.text = string.Empty;
				}
			}
		}
	}

	private void SetAmount(ShopRoomInfo shopRoomInfo, bool isFresh)
	{
		if (!isFresh)
		{
			amountCounter.text = string.Empty;
			return;
		}
		if (!shopRoomInfo.multiple)
		{
			// Single-instance items always show a cap of 1, for example "0/1" when buildedAmount
			// is 1.
			amountCounter.text = $"{buildedAmount - 1}/{1}";
			return;
		}
		if (shopRoomInfo.GetType() == typeof(FloraProductionMachineInfo))
		{
			amountCounter.text = string.Empty;
			infinityIcon.SetActive(true);
			return;
		}
		int maxAmountOnLvl = shopRoomInfo.GetMaxAmountOnLvl(GameState.Get().actualLevel);
		// A cap of zero or less drops the "/cap" part, giving just the count.
		amountCounter.text = ((maxAmountOnLvl <= 0) ? $"{buildedAmount - 1}" : $"{buildedAmount - 1}/{maxAmountOnLvl}");
	}

	private int GetCoinCost(ShopRoomInfo infos)
	{
		// Cat3 items are cast to DecorationInfo, and their price grows with how many are owned;
		// other categories return the flat Cost.
		if (infos.shopCategory == ShopCategory.Cat3)
		{
			DecorationInfo decorationInfo = infos as DecorationInfo;
			int num = decorationInfo.Cost;
			int result = 0;
			if (num == 0)
			{
				num = decorationInfo.costInDiamonds;
			}
			int value = 0;
			GameState.StoredObjects.TryGetValue(infos.Tag, out value);
			// Owned count is stored plus placed on the map minus the default buildings, less one
			// and floored at zero; without a map entry the stored count is used as is.
			if (HospitalAreasMapController.Map.decoAmountMap.ContainsKey(infos.Tag))
			{
				value += HospitalAreasMapController.Map.decoAmountMap[infos.Tag];
				if (SaveLoadController.DefaultBuildingsCount != null && SaveLoadController.DefaultBuildingsCount.ContainsKey(infos.Tag))
				{
					value -= SaveLoadController.DefaultBuildingsCount[infos.Tag];
				}
				value = Mathf.Max(value - 1, 0);
			}
			// Example: Cost 100, 1 stored, 3 on the map, 1 default gives 3, then 2 after the minus
			// one, so with 10 per owned item the price is 120.
			result = ((!(infos.Tag == "decoPath7")) ? (num + value * decorationInfo.goldIncreasePerOwnedItem) : (num + value * 2));
			result = Mathf.Max(result, num);
			return result;
		}
		return infos.Cost;
	}

	public void Rotate()
	{
		Rotation actualRotation = rotatable.actualRotation;
		rotatable.RotateRight();
		// When rotating right leaves the rotation unchanged on a dummy, the rotation is forced,
		// the dummy rebuilt and the border resized to the new tile counts.
		if (actualRotation == rotatable.actualRotation && rotatable.IsDummy)
		{
			rotatable.ForceRotation();
			rotatable.MakeDummy();
			rotatable.GetBorder().SetBorderSize(rotatable.actualData.tilesX, rotatable.actualData.tilesY);
		}
	}

	public void AcceptPosition()
	{
		if (isActionBlocked)
		{
			return;
		}
		hasMadeAnyActions = true;
		controller.StopDragging(StopDraggingType.AcceptPosition, delegate
		{
			bool fromShop = controller.IsFromShop();
			// A MOVE story action is only sent for objects not from the shop that ended on a tile
			// other than the one recorded in Open.
			if (!fromShop && controller.GetRotatableObject() != null && !controller.GetRotatableObject().position.Equals(startPos))
			{
				controller.GetRotatableObject().SendNotificationToStoryBackend(Hospital.Story.Actions.StoryAction.StoryActionType.MOVE);
			}
			bool palmStepActive = TutorialConditions_MBF.IsFulfilled(new BuyingPalmTutorialCondition(StepTag.josh_c2_t1_build_palm, "palm3")) && TutorialValues_MBF.IsTutorialEnabled();
			// A shop purchase keeps the popup open for placing another copy, unless no more can be
			// placed or the palm tutorial step is active.
			if (!fromShop || !controller.CanPlaceAnother() || palmStepActive)
			{
				if (rotatable != null)
				{
					NotificationCenter.Instance.ConfirmBuilding.Invoke(new RotationNotificationEventArgs(rotatable.GetRotations()));
				}
				Exit();
			}
			// The popup lets go of its object and stays blocked whether or not it exited.
			rotatable = null;
			isActionBlocked = true;
		}, delegate
		{
			// In the second callback only the "MineralClay" tag sends the building confirmation.
			if (rotatable != null && rotatable.Tag == "MineralClay")
			{
				NotificationCenter.Instance.ConfirmBuilding.Invoke(new RotationNotificationEventArgs(rotatable.GetRotations()));
			}
		});
	}

	public void RejectPosition()
	{
		// While the tutorial condition is not met, reject does nothing and the popup stays open.
		if (!TutorialConditions_MBF.IsFulfilled(new RotatePopupDeclineEnabledtutorialCondition()))
		{
			return;
		}
		if (isActionBlocked)
		{
			return;
		}
		isActionBlocked = true;
		hasMadeAnyActions = true;
		controller.StopDragging(StopDraggingType.RejectPosition, delegate
		{
			Exit();
		}, delegate
		{
			// The second callback lifts the block so the player can try again.
			isActionBlocked = false;
		});
	}

	public void StoreItem()
	{
		if (!isActionBlocked)
		{
			hasMadeAnyActions = true;
			isActionBlocked = true;
			controller.StoreItem();
			Exit();
		}
	}

	public bool CanChangeObject()
	{
		return !controller.IsFromShop();
	}

	public bool IsDragging(RotatableObject rotObj)
	{
		return rotatable == rotObj;
	}

	public int GetRotatableInstanceID()
	{
		if (rotatable != null)
		{
			return rotatable.GetInstanceID();
		}
		return -1;
	}

	public void DeactivePreviousObject()
	{
		if (rotatable != null)
		{
			rotatable.SetBorderColor(rotatable);
		}
	}

	public override void Exit()
	{
		// Blocking first makes every button handler a no-op once the popup is closing.
		isActionBlocked = true;
		if (base.gameObject.activeSelf)
		{
			UIManager.onClosePanel(UiPanel.RotateUI);
		}
		rotatable = null;
		base.Exit();
	}

	public void OnEnable()
	{
		HospitalAreasMapController.isInEditMode = true;
		// Removing before adding keeps the handler from being registered twice across repeated
		// enables.
		UIManager.onShowPanel -= RejectPositionOnIapOrLevelUpPopup;
		UIManager.onShowPanel += RejectPositionOnIapOrLevelUpPopup;
	}

	public void OnDisable()
	{
		HospitalAreasMapController.isInEditMode = false;
		UIManager.onShowPanel -= RejectPositionOnIapOrLevelUpPopup;
		isActionBlocked = true;
		// When the popup closes without any button action, the drag is rejected here so the object
		// is not left mid-placement.
		if (!hasMadeAnyActions)
		{
			controller.StopDragging(StopDraggingType.RejectPosition, delegate
			{
			}, delegate
			{
				isActionBlocked = true;
			});
		}
		// Calls the base Exit directly, skipping this class's override and its onClosePanel
		// notice.
		base.Exit();
	}

	public bool IsCurrentRotatable(RotatableObject rotatableToCheck)
	{
		return rotatableToCheck == rotatable;
	}

	public void RejectPositionOnIapOrLevelUpPopup(UiPanel panel)
	{
		if (panel == UiPanel.IAPShopPopup || panel == UiPanel.LevelUpScreen)
		{
			RejectPosition();
		}
	}
}
