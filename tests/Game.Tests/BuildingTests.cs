using System.Reflection;
using Hospital;
using IsoEngine;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Building the spa in the started game: naming it, buying land, unlocking features, renovating, mastery and
    /// obstacles, each through the game's own popups and objects.
    /// </summary>
    public class BuildingTests
    {
        [Fact]
        public void NamingTheSpaSetsTheNameAndTheSign()
        {
            TestGame.StartToMainScene();
            GameState.Get().LevelTo(3, EconomySource.Compromised);
            BeautySpalNameSign sign = ReferenceHolder.Get().BeautySpaNameSign;

            sign.OnClick();
            TextInputPanelUI input = UIManager.onGetPanelReference(UiPanel.BeautySpaNamePopup).GetComponentInChildren<TextInputPanelUI>(true);
            input.SetText("Lotus Garden");
            input.OnEndEdit("Lotus Garden");

            Assert.Equal("Lotus Garden", GameState.Get().HospitalName);
            Assert.Equal("Lotus Garden", sign.nameOnSign.text);
            Assert.False(UIManager.isPanelOnStack(UiPanel.BeautySpaNamePopup));
        }

        [Fact]
        public void BuyingAnAreaOnOfferPaysCoinsAndOpensTheGround()
        {
            TestGame.StartToMainScene();
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            GameState state = GameState.Get();
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            state.LevelTo(HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK, EconomySource.Compromised);
            map.AreasToBuyAvailable = true; // opened by the bridge
            int coins = state.CoinAmount;
            // The tap on ground still for sale (see MapTests), then the popup's buy button.
            typeof(HospitalAreasMapController).GetMethod("DefaultTouch", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, new object[] { new Vector2i(62, 62) });
            Assert.True(UIManager.isPanelOnStack(UiPanel.ExpandPopup));
            ExpandPopupController popup = UIManager.onGetPanelReference(UiPanel.ExpandPopup).GetComponentInChildren<ExpandPopupController>(true);
            Assert.True(popup.data.price > 0);
            popup.data.onButtonBuy();

            Assert.Equal(coins - popup.data.price, state.CoinAmount);
            RotatableObject room = map.GenerateSimpleRotatableItem(map.GetPrefabInfo("RelaxRoom9"), Rotation.North, new Vector2i(62, 62));
            bool placed = false;
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, () => placed = true, null);
            Assert.True(placed);
        }

        [Fact]
        public void ALockedFeatureIsPaidUnlocksOnItsTimerAndIsUnpacked()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(10, EconomySource.Compromised); // the statics unlock from level 10
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            state.AddResource(ResourceType.Diamonds, 1000, EconomySource.Compromised, false);
            // The salt zone as the map carries it in the game (the host's scene has only the concierge, which the tutorial holds).
            GameObject zone = new GameObject("SaltExtraction");
            SaltExtraction concierge = zone.AddComponent<SaltExtraction>();
            GameHost.Prefabs.Fill(zone);
            concierge.Initialize();
            // Priced in coins only here: the medicine pictures of the other items are art the host does not carry.
            ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(concierge.GetLockedFeatureType()).RemoveAll(r => r.resourceType != ResourceType.Coin);
            // The hover prefab the scene carries in the game (the host leaves this one empty).
            GameObject hoverPrefab = new GameObject("UnlockFeatureHover", typeof(RectTransform), typeof(SimpleUI.UnlockFeatureHover));
            GameHost.Prefabs.Fill(hoverPrefab);
            UIController.get.unlockFeatureHoverPrefab = hoverPrefab;
            int coins = state.CoinAmount;

            concierge.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopupController>(true).data.onConfirmButtonAction();

            Assert.Equal(UnlockableData.FeatureStatus.unlocking, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(concierge.GetLockedFeatureType()));
            Assert.True(state.CoinAmount < coins);
            int time = concierge.GetBuildTime();
            Assert.True(time > 0);
            TestGame.Step(3);
            concierge.EmulateTime(time); // the time spent away from the game
            TestGame.Step(3);
            Assert.Equal(UnlockableData.FeatureStatus.readyToUnpack, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(concierge.GetLockedFeatureType()));

            concierge.OnClick();
            TestGame.Step(5);
            Assert.Equal(UnlockableData.FeatureStatus.unlocked, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(concierge.GetLockedFeatureType()));
            Assert.Contains(concierge.GetLockedFeatureType() + "@" + UnlockableData.FeatureStatus.unlocked, UnlockableStaticFeaturesSynchronizer.Instance.SaveToString());
        }
    }
}
