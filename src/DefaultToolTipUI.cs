/*
 * Drives one tooltip prefab that holds every content section: a title, sowing cost, client rewards
 * with stars, treatment and prerequisite grids, the medicine-style description, and a long
 * description with production time and storage amount. It fills in the size and clearing hooks
 * that the base class declares. ClearToolTip hides every optional section. Content setters only
 * write text, terms or sprites, and separate *Active or *Visible methods show each section, so
 * callers must enable what they fill. The star methods only ever activate objects, so they rely on
 * SetStarObjectsActive(false), which ClearToolTip calls, to reset earlier stars.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;



public class DefaultToolTipUI : ToolTipBaseUI
{
    /// <summary>
    /// Searched by SetToolTipSize for an entry whose sizeType matches the request; the first match
    /// in list order wins.
    /// </summary>
    [SerializeField]
    private List<ToolTipSizeData> sizeData;
    [SerializeField] 
    private Image Separator;


    //Title
    [Header("ToolTipTitle")]
    [SerializeField]
    private Localize ToolTipTitle;
    /// <summary>
    /// Receives raw text when the title is set directly rather than through a term on ToolTipTitle.
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI toolTipTranslatedTitle;



    //ProductionToolTip
    [Header("ProductionToolTip")]
    [SerializeField]
    private Image CurrencyImage;
    [SerializeField]
    private TMPro.TextMeshProUGUI SowingProductionCost;
    [SerializeField]
    private GameObject sowingCostPanel;



    //ClientToolTip
    [Header("ClientToolTip")]
    [SerializeField]
    private ClientToolTipGridLayoutManager clientToolTipGridLayoutManager;
    [SerializeField]
    private TMPro.TextMeshProUGUI clientExpReward;
    [SerializeField]
    private TMPro.TextMeshProUGUI clientCoinReward;
    [SerializeField]
    private GameObject clientExpGoldRewardView;
    [SerializeField]
    private GameObject StarWrapper;
    /// <summary>
    /// The star methods index both lists from 0 up to maxStarAmount - 1, so each list needs at
    /// least maxStarAmount entries.
    /// </summary>
    [SerializeField]
    private List<GameObject> stars;
    [SerializeField]
    private List<GameObject> starsSlots;
    [SerializeField]
    private int maxStarAmount;
    /// <summary>
    /// Spacing unit for star x positions in SetMaxAmountOfStarsSlots; even counts use half of it.
    /// </summary>
    [SerializeField]
    private float starWidth;
    [SerializeField]
    private RectTransform ClientRequirementsLayoutGroupTransform;



    //TreatmentToolTip
    [Header("TreatmentToolTip")]
    [SerializeField]
    private TreatmentToolTipGridLayoutManager treatmentToolTipGridLayoutManager;
    [SerializeField]
    private Localize missingTreatmentLocalize;
    [SerializeField]
    [TermsPopup]
    private string missingTreatmentKey;
    [SerializeField]
    private Image missingTreatmentIcon;




    //MedicineToolTip
    [Header("MedicineToolTip")]
    [TermsPopup]
    [SerializeField]
    private string MedicineToolTipDescriptionTerm;
    [TermsPopup]
    [SerializeField]
    private string SpecialItemToolTipDescriptionTerm;
    [TermsPopup]
    [SerializeField]
    private string PlantToolTipDescriptionTerm;
    [TermsPopup]
    [SerializeField]
    private string BaseElixirToolTipDescriptionTerm;
    [TermsPopup]
    [SerializeField]
    private string EnhancementTooltipDescriptionTerm;
    [SerializeField]
    private Localize medicineDescription;
    [SerializeField]
    private LocalizationParamsManager medicineDescriptionParameterManager;
    /// <summary>
    /// Name of the parameter that the medicine and plant description terms receive the translated
    /// source text through.
    /// </summary>
    [SerializeField]
    private string medicineDescriptionParameter = "0";



    //GeneralTextToolTip
    [Header("GeneralTextToolTip")]
    [SerializeField]
    private Localize LongDescriptionText;
    [SerializeField]
    private TMPro.TextMeshProUGUI LongDescriptionTranslatedText;
    [SerializeField]
    private Image ClockImage;
    [SerializeField]
    private Image StorageImage;
    [SerializeField]
    private TMPro.TextMeshProUGUI ProductTimeText;
    [SerializeField]
    private TMPro.TextMeshProUGUI InStorageAmounText;
    [SerializeField]
    [TermsPopup]
    private string unlockOnLevelKey;
    [SerializeField]
    private LocalizationParamsManager unlockOnLevelParameter;



    //PrerequisitesToolTip
    [Header("PrerequisitesToolTip")]
    [SerializeField]
    private PrerequisitesToolTipGridLayoutManager prerequisitesToolTipGridLayoutManager;



    public void SetToolTipTitle(string key)
    {
        ToolTipTitle.SetTerm(key);
    }
    /// <summary>
    /// Clears the term on ToolTipTitle before writing the raw text to the separate text component.
    /// </summary>
    public void SetToolTipTitleTranslated(string translatedText)
    {
        ToolTipTitle.SetTerm(string.Empty);
        toolTipTranslatedTitle.text = translatedText;
    }

    /// <summary>
    /// Translates the term here in code and passes the result through RemoveNewLines before writing
    /// it as raw title text.
    /// </summary>
    public void SetToolTipTitleTranslatedWithTerm(string term)
    {
        ToolTipTitle.SetTerm(string.Empty);
        string localized = ScriptLocalization.Get(term);
        toolTipTranslatedTitle.text = SimpleUI.TextHelper.RemoveNewLines(localized);
    }

    public void SetCurrencyImage(Sprite sprite)
    {
        CurrencyImage.sprite = sprite;
    }

    public void SetSowingProductionPanelActive(bool setActive)
    {
        sowingCostPanel.SetActive(setActive);
    }

    public void SetSowingProductionCost(int cost)
    {
        SowingProductionCost.text = cost.ToString();
    }

    /// <summary>
    /// Translates sourceKey first, then selects the fixed medicine description term and inserts the
    /// translation as that term's parameter.
    /// </summary>
    public void SetMedicineDescriptionText(string sourceKey)
    {
        sourceKey = ScriptLocalization.Get(sourceKey);
        medicineDescription.SetTerm(MedicineToolTipDescriptionTerm);
        medicineDescriptionParameterManager.SetParameterValue(medicineDescriptionParameter, sourceKey, true);
    }

    /// <summary>
    /// Unlike the medicine and plant variants, this uses sourceKey itself as the term and sets no
    /// parameter.
    /// </summary>
    public void SetSpecialItemToolTipDescriptionText(string sourceKey)
    {
        medicineDescription.SetTerm(sourceKey);
    }

    /// <summary>
    /// Same steps as SetMedicineDescriptionText, but with the plant description term.
    /// </summary>
    public void SetPlantsItemToolTipDescriptionText(string sourceKey)
    {
        sourceKey = ScriptLocalization.Get(sourceKey);
        medicineDescription.SetTerm(PlantToolTipDescriptionTerm);
        medicineDescriptionParameterManager.SetParameterValue(medicineDescriptionParameter, sourceKey, true);
    }

    /// <summary>
    /// Base elixir and enhancement descriptions use fixed terms with no parameter.
    /// </summary>
    public void SetBaseElixirToolTipDescriptionText()
    {
        medicineDescription.SetTerm(BaseElixirToolTipDescriptionTerm);

    }

    public void SetEnhancementToolTipDescriptionText()
    {
        medicineDescription.SetTerm(EnhancementTooltipDescriptionTerm);
    }

    public void SetMedicineDescriptionTextActive(bool setActive)
    {
        medicineDescription.gameObject.SetActive(setActive);
    }

    public void SetLongDescriptionText(string key)
    {
        LongDescriptionText.SetTerm(key);
    }

    public void SetLongDescriptionTextTranslated(string translatedText)
    {
        LongDescriptionText.SetTerm(string.Empty);
        LongDescriptionTranslatedText.text = translatedText;
    }

    /// <summary>
    /// Reuses the long description component: it switches to the unlock term and writes the level
    /// as text into parameter "0".
    /// </summary>
    public void SetUnlockDescriptionText(int medicineUnlockLevel)
    {
        LongDescriptionText.SetTerm(unlockOnLevelKey);
        unlockOnLevelParameter.SetParameterValue("0", medicineUnlockLevel.ToString());
    }

    public void SetLongDescriptionTextActive(bool setActive)
    {
        LongDescriptionText.gameObject.SetActive(setActive);
    }

    public void SetClockImageActive(bool setActive)
    {
        ClockImage.gameObject.SetActive(setActive);
    }

    public void SetProductionTimeText(string text)
    {
        ProductTimeText.text = text;
    }

    public void SetProductionTimeTextActive(bool setActive)
    {
        ProductTimeText.gameObject.SetActive(setActive);
    }

    public void SetStorageImageActive(bool setActive)
    {
        StorageImage.gameObject.SetActive(setActive);
    }

    /// <summary>
    /// Negative amounts are clamped, so -3 displays "0".
    /// </summary>
    public void SetInStorageAmountText(int amount)
    {
        if(amount < 0)
        {
            amount = 0;
        }
        InStorageAmounText.text = amount.ToString();
    }

    public void SetInStorageAmountTextActive(bool setActive)
    {
        InStorageAmounText.gameObject.SetActive(setActive);
    }

    public void SetMiddleSeparatorActive(bool setActive)
    {
        Separator.gameObject.SetActive(setActive);
    }


    /// <summary>
    /// The grid managers are exposed so callers can fill their contents; showing each grid is a
    /// separate call.
    /// </summary>
    public PrerequisitesToolTipGridLayoutManager GetPrerequisitesGridLayoutManger()
    {
        return prerequisitesToolTipGridLayoutManager;
    }

    public void SetPrerequisitesToolTipGridLayoutVisible(bool setActive)
    {
        prerequisitesToolTipGridLayoutManager.gameObject.SetActive(setActive);
    }

    public ClientToolTipGridLayoutManager GetClientGridLayoutManager()
    {
        return clientToolTipGridLayoutManager;
    }

    public void SetClientToolTipGridLayoutVisible(bool setActive)
    {
        clientToolTipGridLayoutManager.gameObject.SetActive(setActive);
    }

    public TreatmentToolTipGridLayoutManager GetTreatmentGridLayoutManager()
    {
        return treatmentToolTipGridLayoutManager;
    }

    public void SetTreatmentToolTipGridLayoutVisible(bool setActive)
    {
        treatmentToolTipGridLayoutManager.gameObject.SetActive(setActive);
    }

    public void SetMissingTreatmentTextActive(bool setActive)
    {
        missingTreatmentLocalize.gameObject.SetActive(setActive);
    }

    public void SetMissingTreatmentText()
    {
        missingTreatmentLocalize.SetTerm(missingTreatmentKey);
    }

    public void SetMissingTreatmentIcon(Sprite sprite)
    {
        missingTreatmentIcon.sprite = sprite;
    }

    public void SetMissingTreatmentIconActive(bool setActive)
    {
        missingTreatmentIcon.gameObject.SetActive(setActive);
    }

    /// <summary>
    /// Linear search of sizeData; when no entry matches, rt.sizeDelta keeps its previous value.
    /// </summary>
    public override void SetToolTipSize(ToolTipSize size)
    {
        for (int i = 0; i < sizeData.Count; i++)
        {
            if(sizeData[i].sizeType == size)
            {
                rt.sizeDelta = sizeData[i].sizeDimensions;
                return;
            }
        }
    }

    /// <summary>
    /// Only anchorMax.y differs between the two cases, and it is lower when stars are shown, so the
    /// requirements area is shorter. Zeroing both offsets afterwards makes the rect fill its
    /// anchors exactly.
    /// </summary>
    public void SetClientLayoutGridSize(bool starsActiveAndVisible)
    {
        if (starsActiveAndVisible)
        {
            ClientRequirementsLayoutGroupTransform.anchorMin = new Vector2(0, 0.362f);
            ClientRequirementsLayoutGroupTransform.anchorMax = new Vector2(0.9783334f, 0.5817057f);
        }
        else
        {
            ClientRequirementsLayoutGroupTransform.anchorMin = new Vector2(0,0.362f);
            ClientRequirementsLayoutGroupTransform.anchorMax = new Vector2(0.9783334f, 0.729f);
        }
        ClientRequirementsLayoutGroupTransform.offsetMin = Vector2.zero;
        ClientRequirementsLayoutGroupTransform.offsetMax = Vector2.zero;
    }

    public void SetExpReward(int exp)
    {
        clientExpReward.text = exp.ToString();
    }
    public void SetCoinReward(int coins)
    {
        clientCoinReward.text = coins.ToString();
    }

    public void SetExpCoinPanelViewActive(bool setActive)
    {
        clientExpGoldRewardView.gameObject.SetActive(setActive);
    }

    /// <summary>
    /// Hiding also deactivates every individual star and slot. Showing only enables the wrapper and
    /// leaves the individual stars to SetAmountOfStarsActive and SetMaxAmountOfStarsSlots.
    /// </summary>
    public void SetStarObjectsActive(bool setActive)
    {
        StarWrapper.SetActive(setActive);
        if (!setActive)
        {
            for (int i = 0; i < maxStarAmount; i++)
            {
                stars[i].gameObject.SetActive(false);
                starsSlots[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clamped to maxStarAmount. Zero or a negative amount activates nothing, and stars above the
    /// amount are never turned off here.
    /// </summary>
    public void SetAmountOfStarsActive(int amount)
    {
        if(amount > maxStarAmount)
        {
            amount = maxStarAmount;
        }
        for (int i = 0; i < amount; i++)
        {
            stars[i].SetActive(true);
        }
    }

    /// <summary>
    /// Activates up to maxStarAmount slots, then recentres the matching entries of the stars list
    /// (not the slots) around x = 0, keeping each star's y.
    /// </summary>
    public void SetMaxAmountOfStarsSlots(int amount)
    {
        if(amount > maxStarAmount)
        {
            amount = maxStarAmount;
        }
        for (int i = 0; i < amount; ++i)
        {
            starsSlots[i].SetActive(true);
        }
        // Even count, e.g. amount 4 with starWidth 100: halfAmount 2, i runs -2, -1, 1, 2 (0
        // skipped), giving x = -100, -50, 50, 100. An amount of 0 moves nothing.
        if (amount % 2 == 0)
        {
            float rightPosition = starWidth / 2;
            int halfAmount = amount / 2;
            int starIndex = 0;
            for (int i = - halfAmount; i <= halfAmount; i++)
            {
                if (i != 0)
                {
                    Vector2 startAnchoredPosition = stars[starIndex].gameObject.GetComponent<RectTransform>().anchoredPosition;
                    stars[starIndex].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * rightPosition, startAnchoredPosition.y);
                    starIndex++;
                }
            }
        }
        else
        {
            // Odd count, e.g. amount 3 with starWidth 100: halfAmount 1, i runs -1, 0, 1, giving x
            // = -100, 0, 100.
            int halfAmount = amount / 2;
            int starIndex = 0;
            for (int i = -halfAmount; i <= halfAmount; i++)
            {
                Vector2 startAnchoredPosition = stars[starIndex].gameObject.GetComponent<RectTransform>().anchoredPosition;
                stars[starIndex].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * starWidth, startAnchoredPosition.y);
                starIndex++;
            }
        }
    }
    /// <summary>
    /// Hides each optional section, including all stars. The title, the sprites and the text values
    /// are left as they were.
    /// </summary>
    public override void ClearToolTip()
    {
        SetMedicineDescriptionTextActive(false);
        SetLongDescriptionTextActive(false);
        SetSowingProductionPanelActive(false);
        SetStorageImageActive(false);
        SetClockImageActive(false);
        SetProductionTimeTextActive(false);
        SetInStorageAmountTextActive(false);
        SetMiddleSeparatorActive(false);
        SetPrerequisitesToolTipGridLayoutVisible(false);
        SetClientToolTipGridLayoutVisible(false);
        SetExpCoinPanelViewActive(false);
        SetTreatmentToolTipGridLayoutVisible(false);
        SetStarObjectsActive(false);
        SetMissingTreatmentTextActive(false);
        SetMissingTreatmentIconActive(false);
    }
}
