/*
 * Tests the map of a started game through HospitalAreasMapController and
 * RotatableSimpleController. PlaceFromShop is the common path: it generates a shop item at a tile,
 * takes the active placing controller that now holds it, and accepts the position. The tests then
 * check the object's state, save it with ToString and load it back through
 * RotatableObjectGenerator, advance the frame loop, or press two points at once to pinch the
 * camera.
 */
using Hospital;
using IsoEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The map of a new player: the default save's objects stand on it, the shop places on open ground, an object
    /// goes through its save string and back, a build runs out on the frame loop, and a pinch zooms it.
    /// </summary>
    public class MapTests
    {
        /// <summary>
        /// Returns the placing controller even when the position is refused, so callers can inspect
        /// the unplaced object. The out value is true only if the accept callback ran before
        /// StopDragging returned.
        /// </summary>
        static RotatableSimpleController PlaceFromShop(string tag, Vector2i tile, out bool placed)
        {
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            RotatableObject created = map.GenerateSimpleRotatableItem(map.GetPrefabInfo(tag), Rotation.North, tile);
            RotatableSimpleController placing = RotatableSimpleController.Active;
            // The object just generated must be the one the active controller holds, so the accept
            // below acts on it.
            Assert.Same(created, placing.GetRotatableObject());
            bool accepted = false;
            placing.StopDragging(StopDraggingType.AcceptPosition, () => accepted = true, null);
            placed = accepted;
            return placing;
        }

        [Fact]
        public void DefaultObjectsStandAndAShopRoomComesBackFromItsSaveInPlace()
        {
            TestGame.StartToMainScene();
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            foreach (string tag in new[] { "bridge", "coffee_kiosk", "green_bar", "juice_bar", "snack_bar", "champagne_bar", "RelaxRoom3", "RelaxRoom7", "RelaxRoom9", "ProductStorage", "PlantStorage" })
            {
                Assert.NotNull(map.FindRotatableObject(tag));
            }
            Assert.Equal(new Vector2i(46, 98), map.FindRotatableObject("bridge").position);
            Assert.Same(GameState.Get().ElixirStore, map.FindRotatableObject("ProductStorage"));
            Assert.Same(GameState.Get().ElixirTank, map.FindRotatableObject("PlantStorage"));

            bool placed;
            RotatableObject room = PlaceFromShop("RelaxRoom9", new Vector2i(82, 62), out placed).GetRotatableObject();
            Assert.True(placed);
            Assert.Equal(RotatableObject.State.building, room.state);
            TestGame.Step(5);
            // The object is saved after a few frames of building, then destroyed so its tiles are
            // free for the object loaded from the save.
            string save = room.ToString();
            room.IsoDestroy();

            RotatableObject loaded = RotatableObjectGenerator.CreateRotatableObject(save, 0f);
            Assert.Equal("RelaxRoom9", loaded.Tag);
            Assert.IsType<HospitalRoom>(loaded);
            Assert.Equal(new Vector2i(82, 62), loaded.position);
            Assert.Equal(Rotation.North, loaded.actualRotation);
            Assert.Equal(RotatableObject.State.building, loaded.state);
            // The loaded object saves to the identical string, so the round trip keeps everything
            // the save holds.
            Assert.Equal(save, loaded.ToString());
            // (84, 64) lies two tiles into the room placed at (82, 62). The loaded room therefore
            // occupies its footprint on the map, not only its corner tile.
            Assert.Same(loaded, map.GetRotatableObject(new Vector2i(84, 64)));
        }

        [Fact]
        public void BuildRunsOutOnTheFrameLoop()
        {
            TestGame.StartToMainScene();
            bool placed;
            RotatableObject room = PlaceFromShop("RelaxRoom9", new Vector2i(82, 62), out placed).GetRotatableObject();
            Assert.Equal(RotatableObject.State.building, room.state);
            // BuildStartTime is read here as the seconds the build has left. It must exceed 60 for
            // the first advance to stop short of the end.
            float left = room.BuildStartTime;
            Assert.True(left > 60);

            // Worked example: with 100 s left, advancing 40 s leaves 60 s and the room still
            // building. 120 s more carry it past its end to waitingForUser.
            PlayerLoop.Advance(left - 60, 60f);
            Assert.Equal(RotatableObject.State.building, room.state);
            PlayerLoop.Advance(120, 60f);
            Assert.Equal(RotatableObject.State.waitingForUser, room.state);
        }

        [Fact]
        public void TwoFingersMovingApartOnTheMapZoomItInWithinTheCamerasLimits()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial();
            BaseCameraController camera = ReferenceHolder.Get().engine.MainCamera;
            // The starting zoom of 5 is the base the pinch below is measured against.
            Assert.Equal(5f, camera.GetZoom());

            Input.Press(new Vector3(900f, 540f, 0f));
            Input.Press(new Vector3(1020f, 540f, 0f), 1);
            TestGame.Step(2);
            // The fingers spread from 120 to 150 pixels apart. The expected 4 equals 5 × 120 /
            // 150, the start zoom scaled by the old spacing over the new one.
            Input.Press(new Vector3(885f, 540f, 0f));
            Input.Press(new Vector3(1035f, 540f, 0f), 1);
            TestGame.Step(2);
            Assert.Equal(4f, camera.GetZoom(), 3); // 120 pixels apart, then 150
            // Spread across the full 1920-pixel width, the pinch asks for more than the camera
            // allows, so the zoom stops at MinZoom.
            Input.Press(new Vector3(0f, 540f, 0f));
            Input.Press(new Vector3(1920f, 540f, 0f), 1);
            TestGame.Step(2);
            Assert.Equal(camera.MinZoom, camera.GetZoom());
        }

        [Fact]
        public void ShopRefusesGroundThatIsStillForSale()
        {
            TestGame.StartToMainScene();
            bool placed;
            RotatableSimpleController placing = PlaceFromShop("RelaxRoom9", new Vector2i(62, 62), out placed);
            // The position is refused: the accept callback never runs and the object stays fresh
            // instead of entering building.
            Assert.False(placed);
            Assert.Equal(RotatableObject.State.fresh, placing.GetRotatableObject().state);
        }
    }
}
