/*
 * View holder for the treasure chest popup. OnViewCreate shows the object and applies its
 * TreasureChestScreenData through the data's view strategy, skipping this when GetPopupUI returns
 * null; OnViewDestroy hides the object. GetPanel returns the same popup UI, or null.
 */
using UnityEngine;

public class TreasureChestScreenController : SmartUI.IItemViewHolder<MyBeautyFactory.TreasureChestScreenData, MyBeautyFactory.TreasureChestOpeningScreenUI>
{

    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        SetCardData(data);
    }

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);
    }

    protected virtual void SetCardData(MyBeautyFactory.TreasureChestScreenData treasureScreenData)
    {
        MyBeautyFactory.TreasureChestOpeningScreenUI myScreenUI = GetPopupUI();
        if (myScreenUI == null)
        {
            return;
        }

        data.viewStrategy.SetView(treasureScreenData, myScreenUI);
    }

    public MyBeautyFactory.TreasureChestOpeningScreenUI GetPanel()
    {
        MyBeautyFactory.TreasureChestOpeningScreenUI myScreenUI = GetPopupUI();
        if (myScreenUI == null)
        {
            return null;
        }

        return myScreenUI;
    }

}
