/*
 * Shop building whose sprite shows closed until the game's current level reaches UNLOCK_LEVEL,
 * then shows open and stops handling level-ups; clicking does nothing and no click action is
 * supplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class RetailShop : StaticInteractableObject
{
    [Header("Shop sprites")]
    [SerializeField]
    private SpriteRenderer shopSpriteRender;
    [SerializeField]
    private Sprite shopOpenSprite;
    [SerializeField]
    private Sprite shopCloseSprite;

    public override MyBeautyFactory.LockedFeature GetLockedFeatureType() { return MyBeautyFactory.LockedFeature.cosmeticStore; }

    public override void Initialize()
    {
    }

    private void GameState_OnLevelUp()
    {
        RefreshShopIcon();
    }

    private void RefreshShopIcon()
    {
        // With no renderer assigned nothing changes and the handler stays attached.
        if (shopSpriteRender)
        {
            if (GameState.Get().actualLevel >= UNLOCK_LEVEL)
            {
                shopSpriteRender.sprite = shopOpenSprite;
                // Once open the icon never needs refreshing again, so the handler detaches itself.
                GameState.OnLevelUp -= GameState_OnLevelUp;
            }
            else
            {
                shopSpriteRender.sprite = shopCloseSprite;
            }
        }
    }

    public override void OnClick()
    {

    }

    protected override UnityEngine.Events.UnityAction SetOnClickAction()
    {
        return null;
    }

    private void OnDestroy()
    {
    }
}
