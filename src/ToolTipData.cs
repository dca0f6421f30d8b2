/*
 * Plain data bag passed from callers through the controller to a strategy. The constructor
 * requires the canvas scale, which the base strategy applies. Other fields default to zero, null,
 * false or Normal size, and each strategy reads only the fields its layout needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolTipData
{
    public ToolTipType toolTipType;
    public string ToolTipTitleKey;
    public bool isUseTranslatedTitle;
    public string ToolTipTitleTranslated;
    public GameObject AvatarPrefab;
    public MyBeautyFactory.StaffAvatarData AvatarData;
    public Sprite StoryChapterIcon;
    public Sprite CurrencyImage;
    public Sprite FacilityIcon;
    public int SowingItemProductionCost = 0;
    public int ItemAmountInStorage = 0;
    public string CharacterUpperTextKey;
    public string ItemProductionTimeText;
    public string LongTextDescriptionKey;
    public int medicineUnlockLevel = 0;
    public string StoryChapterText;
    public string IncomeStationDescription = null;
    /// <summary>
    /// Description sources: special and plant items read SpecialItemSourceKey, medicines read
    /// MedicineSourceKey, and PlantSourceKey takes priority for plant items when set.
    /// </summary>
    public string SpecialItemSourceKey = null;
    public string MedicineSourceKey = null;
    public string PlantSourceKey = null;
    public ToolTipSize tooltipSize = ToolTipSize.Normal;
    public Vector3 canvasLocalScale;


    public List<PrerequisitesToolTipItemData> prerequisitesToolTipItemData;
    public List<ClientToolTipItemData> clientToolTipData;
    public List<TreatmentToolTipItemData> treatmentToolTipData;
    public int ExpReward = 0 ;
    public int CoinReward = 0;
    /// <summary>
    /// The client strategy shows star slots only when the max is above 1, lighting
    /// ClientCurrentTreatmentDoneAmount of them.
    /// </summary>
    public int ClientTreatmentMaxAmount = 0;
    public int ClientCurrentTreatmentDoneAmount = 0;
    public bool treatmentFinished = false;
    public Sprite missingTreatmentIcon;

    public ToolTipData(Vector3 canvasLocalScale)
    {
        this.canvasLocalScale = canvasLocalScale;
    }
}
