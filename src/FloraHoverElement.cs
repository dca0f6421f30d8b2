/*
 * Shows one flora tool slot in the plantation hover menu and turns a press on it into a draggable
 * tool. Initialize picks the slot's sprite, tint and counters from the tool type, the optional
 * medicine and whether the slot is blocked. It also stores the machine, info and prefab that later
 * calls use. OnPointerDown shows a tooltip for seed slots and, unless the slot is blocked, hides
 * the slot image and spawns the prefab as a FloraDraggableMiniature whose end callback shows the
 * image again. OnPointerUp restores the counters for each tool type and, for the ad slot, asks the
 * machine to remove the flora.
 */
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using IsoEngine;
using MyBeautyFactory;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FloraHoverElement : BaseHoverElement
{
	private FloraProductionMachine floraMachine;
	private FloraProductionMachineInfo floraInfo;
	private MedicineRef medicine;

	[SerializeField]
	private Image medicineImage;
	
	[SerializeField]
	private GameObject adBadge;

	[SerializeField]
	private TextMeshProUGUI neededCounterText;

	[SerializeField]
	private TextMeshProUGUI amountIndicator;

	[SerializeField]
	private MaterialReference standardMaterial;

	[SerializeField]
	private MaterialReference grayscaleMaterial;

	[SerializeField]
	private ColourReference translucentColour;

	[SerializeField]
	private ColourReference standardColour;

	private FloraToolType toolType;

	/// <summary>
	/// Set by Initialize. A blocked slot is drawn grey and translucent, keeps its counters hidden
	/// and never spawns a tool when pressed.
	/// </summary>
	private bool _isBlocked;

	/// <summary>
	///     Performs after add instanse to menu
	/// </summary>
	public void Initialize(FloraProductionMachine floraMachine, FloraProductionMachineInfo floraInfo, MedicineRef medicine, GameObject prefab, FloraToolType toolType, bool isBlocked = false)
	{
		_isBlocked = isBlocked;
		medicineImage.enabled = true;
		adBadge.SetActive(false);

		pref = prefab;
		this.floraMachine = floraMachine;
		this.floraInfo = floraInfo;
		// Blocked slots get the grayscale material and the translucent colour. The colour can
		// still be overridden below when a medicine is given without a prefab.
		medicineImage.material = isBlocked ? grayscaleMaterial.Value : standardMaterial.Value;
		medicineImage.color = isBlocked ? translucentColour.Value : standardColour.Value;
		
		// Starts false, and only the seed case can turn it true. It is handed to the base
		// Initialize at the end, while the needed indicator starts hidden here.
		bool isAmountThere = false;
		neededIndicator.SetActive(isAmountThere);
		
		// The amount background starts hidden. Only renew and the free seed case show it again,
		// and only for unblocked slots.
		ActiveAmountBack(false);

		// A given medicine decides the sprite on its own; the tool type picks the sprite only when
		// there is no medicine.
		if (medicine != null)
		{
			medicineImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicine);
		}
		else
		{
			switch (toolType)
			{
				case FloraToolType.collect:
					medicineImage.sprite = floraInfo.harvestSprite;
					break;
				case FloraToolType.help:
					medicineImage.sprite = ResourcesHolder.Get().PatchHelpSignSprite;
					break;
				case FloraToolType.renew:
				{
					MedicineRef medicefRef = floraInfo.cultivationItem;
					medicineImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicefRef);
					// Shows how many of the cultivation item the player owns.
					amountIndicator.text = GameState.Get().GetCureCount(medicefRef).ToString();
					if(!isBlocked)
						ActiveAmountBack(true);
					break;
				}
				case FloraToolType.seed:
					medicineImage.sprite = floraInfo.ShopImage;
					if (!isBlocked)
					{
						// Seeding costs floraInfo.Cost coins only once the seed-for-coins tutorial
						// condition is met. Before that, the slot reads the localized FREE text
						// and shows the amount background instead of the needed indicator.
						if (TutorialConditions_MBF.IsFulfilled(new SeedFloraForCoinsTutorialCondition()))
						{
							amountIndicator.text = floraInfo.Cost.ToString();
							neededCounterText.text = floraInfo.Cost.ToString();
							isAmountThere = true;
						}
						else
						{
							neededCounterText.text = ScriptLocalization.Get("FREE");
							amountIndicator.text = ScriptLocalization.Get("FREE");
							isAmountThere = false;
							ActiveAmountBack(true);
						}
					}
					break;
				case FloraToolType.watch_ad:
					// The ad badge is hidden at the start of Initialize and turned on only for
					// this tool type.
					adBadge.SetActive(true);
					medicineImage.sprite = ResourcesHolder.Get().RemoveForAdSprite;
					break;
				default:
					medicineImage.sprite = floraInfo.harvestSprite;
					break;
			}
		}

		this.toolType = toolType;

		// When a medicine is given but there is no prefab, the slot cannot be dragged, so its
		// image is dimmed to 0.67 alpha, overriding the colour set above.
		if (medicine != null)
		{
			this.medicine = medicine;

			if (pref == null)
			{
				medicineImage.color = new Color(1, 1, 1, 0.67f);
			}
		}

		base.Initialize(prefab, null, isAmountThere);
	}

	/// <summary>
	///     Spawn tool instance
	/// </summary>
	private void InstantiateTool()
	{
		UpdateBadgeVisibility();
		ActiveAmountBack(false);

		// The slot image stays hidden while the tool is dragged. The callback passed below is the
		// only place in this class that shows it again.
		medicineImage.enabled = false;
		var instance = Instantiate(pref);
		var trans = instance.transform;
		trans.position = Input.mousePosition;
		// Parenting to the hovers panel draws the tool above the menu, and SetAsLastSibling puts
		// it on top of the panel's other children.
		trans.SetParent(UIManager.onGetPanelReference(UiPanel.HoversPanel).transform);
		trans.SetAsLastSibling();
		trans.localScale = Vector3.one;
		instance.GetComponent<FloraDraggableMiniature>()
			.Initialize(floraMachine, floraInfo, toolType, GetComponent<RectTransform>(), () =>
			{
				// Runs when the dragged tool ends. It re-shows the image only if a flora hover is
				// still open and this slot is still active.
				if (FloraProductionHoverNew.GetActive() != null && gameObject != null && gameObject.activeSelf)
					ShowImage();
			});
	}

	/// <summary>
	///     Activate medicine image (After returning tool to menu)
	/// </summary>
	public void ShowImage()
	{
		medicineImage.enabled = true;
	}

	/// <returns>Returns medicine image</returns>
	public Image GetMedicineImage()
	{
		return medicineImage;
	}

	public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// Without a prefab there is nothing to drag, so an error is logged and the method returns
		// before any tool is spawned.
		if (pref == null)
		{
			Debug.LogError("Trzeba upewnic sie ze trzeba tutaj miec tool tip. Stare tooltipy usuniete. Jesli design zechce to tutaj ma byc nowy system tooltipa !!! _ jdoe usunal stare tooltipy z hospitala");
			return;
		}

		if (toolType == FloraToolType.help)
		{
			Debug.LogError("Trzeba upewnic sie ze trzeba tutaj miec tool tip. Stare tooltipy usuniete. Jesli design zechce to tutaj ma byc nowy system tooltipa !!! _ jdoe usunal stare tooltipy z hospitala");
		}
		else if (toolType == FloraToolType.seed)
		{
			var toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<RectTransform>().localScale);
			// Compares the player's level with the produced flora's minimum level. At level 5 with
			// a minimum of 7, the tooltip shows the unlock-at-level-7 description. At level 7 or
			// more, it shows the sowing cost, the storage count and the production time.
			if (GameState.Get().actualLevel >= ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).minimumLevel)
			{
				toolTipData.toolTipType = ToolTipType.SowingProductionDescription;
				// Trees use the shop title; other flora use the produced medicine's name.
				toolTipData.ToolTipTitleKey = floraInfo.floraType == FloraType.Tree ?floraInfo.ShopTitle : ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).Name;
				toolTipData.SowingItemProductionCost = ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).coinPrice;
				toolTipData.ItemAmountInStorage = GameState.Get().CheckCureCount(floraInfo.producedFlora);
				toolTipData.ItemProductionTimeText = UIController.GetFormattedShortTime((int)ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).ProductionTime);
				toolTipData.CurrencyImage = ResourcesHolder.Get().coinSprite;
			}
			else
			{
				toolTipData.toolTipType = ToolTipType.UnlockOnLevelDescription;
				toolTipData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).Name;
				toolTipData.medicineUnlockLevel = ResourcesHolder.Get().GetMedicineInfos(floraInfo.producedFlora).minimumLevel;
			}
			ToolTipController.Instance.ShowToolTip(toolTipData);
		}
		else if (toolType == FloraToolType.watch_ad)
		{
			adBadge.SetActive(false);
		}

		// Blocked slots still show their tooltip but never spawn a tool.
		if (!_isBlocked)
			InstantiateTool();
	}

	public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
	{
		switch (toolType)
		{
			case FloraToolType.seed:
				if (!_isBlocked)
					neededIndicator.SetActive(true);
				break;
			case FloraToolType.renew:
				if (!_isBlocked)
					ActiveAmountBack(true);
				break;
			case FloraToolType.watch_ad:
				adBadge.SetActive(true);
				// Releasing the ad slot brings the badge back and asks the machine to remove the
				// flora described by floraInfo.
				floraMachine.Remove(floraInfo);
				break;
			// Collect and help slots hide both counters.
			default:
				ActiveAmountBack(false);
				neededIndicator.SetActive(false);
				break;
		}
	}

	public void ActiveAmountBack(bool isOn)
	{
		// The amount text's parent object acts as its background, so toggling it shows or hides
		// the text and the background together.
		amountIndicator.transform.parent.gameObject.SetActive(isOn);
	}
}
