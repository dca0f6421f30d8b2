/*
 * Scroll manager for treatment rows, with a second content parent. AddViewEnhancement instantiates
 * the list element under enhancementContent instead of the default content, appends its holder to
 * views and fills it with SetData.
 */
using MyBeautyFactory;
using SmartUI;
using UnityEngine;

public class TreatmentToolTipGridLayoutManager : AbstractScrollUIManager<TreatmentToolTipItemData, TreatmentToolTipItemPanelUI>
{
    [SerializeField] private Transform enhancementContent;
    public IItemViewHolder<TreatmentToolTipItemData, TreatmentToolTipItemPanelUI> AddViewEnhancement(TreatmentToolTipItemData viewData)
    {
        var elementHolder = Instantiate(listElement, enhancementContent).GetComponent<IItemViewHolder<TreatmentToolTipItemData, TreatmentToolTipItemPanelUI>>();
        views.AddLast(elementHolder);
        SetData(elementHolder, viewData);
        return elementHolder;
    }
}
