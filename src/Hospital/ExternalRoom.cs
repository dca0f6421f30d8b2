/*
 * The room moves through four states. While toRenew, a tap at a high enough level pays the coin
 * price. While renewing, a timer runs down each update and also by time emulated while the game
 * was away. While readyToOpen, a tap grants the experience, and the room ends as renewed. Room
 * info is copied from the controller template before the base class initializes. The state and
 * seconds left are read before the base load and appended after the base save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MireTra;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A run-down room beside the spa (the play room, the VIP room) that the player renovates:
    /// from its unlock level a tap offers the renovation for its coin price; it is renovated for
    /// its renovation time, and a tap on the finished room opens it and grants its experience.
    /// Its data (price, time, experience, level) comes from the room info of the item's
    /// controller template. Saved as "base;houseState!secondsLeft".
    /// </summary>
    public class ExternalRoom : RotatableObject
    {
        public enum EExternalHouseState
        {
            toRenew,
            renewing,
            readyToOpen,
            renewed
        }

        /// <summary>
        /// Separates the state from the seconds inside the room's own save field; ';' separates
        /// that field from the base data.
        /// </summary>
        private const char DATA_SEPARATOR = '!';

        public ExternalRoomInfo roomInfo;

        public EExternalHouseState ExternalHouseState = EExternalHouseState.toRenew;

        /// <summary>
        /// Counts down only while renewing and is never left below 0.
        /// </summary>
        private float renovationTimeLeft;

        /// <summary>
        /// Seconds until the renovation ends; 0 when none runs.
        /// </summary>
        public float GetTimeToEndRenovation()
        {
            // Outside renewing, a leftover stored value is ignored, so callers always see 0.
            return ExternalHouseState == EExternalHouseState.renewing ? Mathf.Max(0f, renovationTimeLeft) : 0f;
        }

        public override void Initialize(Rotations info, IsoEngine.Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            // Taken first, so roomInfo is already set when the base initialization runs.
            TakeRoomInfo(info);
            base.Initialize(info, position, rotation, _state, shouldDisappear, addWithoutValidation);
        }

        public override void InitializeFromSave(string save, Rotations info, float timePassed)
        {
            TakeRoomInfo(info);
            base.InitializeFromSave(save, info, timePassed);
        }

        /// <summary>
        /// The room info sits on the controller template the item names.
        /// </summary>
        private void TakeRoomInfo(Rotations info)
        {
            // A roomInfo already set is kept. A missing template, or one that is not an
            // ExternalRoom, leaves roomInfo null, and taps are then ignored.
            if (roomInfo == null && info != null && info.infos != null)
            {
                ExternalRoom template = info.infos.roomController as ExternalRoom;
                if (template != null)
                {
                    roomInfo = template.roomInfo;
                }
            }
        }

        protected override void OnClickWorking()
        {
            // Taps in visiting mode or without room info do nothing.
            if (visitingMode || roomInfo == null)
            {
                return;
            }
            switch (ExternalHouseState)
            {
                case EExternalHouseState.toRenew:
                    OfferRenovation();
                    break;
                case EExternalHouseState.readyToOpen:
                    OpenRoom();
                    break;
                default:
                    // While renewing or renewed, a tap only plays the click sound.
                    SoundsController.Instance.PlayButtonClick(true);
                    break;
            }
        }

        private void OfferRenovation()
        {
            // Example: at level 5 with UnlockLvl 7, the message shows 7 and no popup opens.
            if (GameState.Get().actualLevel < roomInfo.UnlockLvl)
            {
                MessageController.instance.ShowMessage(string.Format(I2.Loc.ScriptLocalization.Get("UNLOCKS_AT_LEVEL"), roomInfo.UnlockLvl));
                return;
            }
            RenovatePopupInitializer popup = UIManager.onGetPanelReference(UiPanel.RenovatePopup).GetComponent<RenovatePopupInitializer>();
            // Nothing is paid here; payment runs only through the callback the popup is given.
            popup.Open(roomInfo, () => PayAndStartRenovation());
        }

        /// <summary>
        /// Pays the renovation price (missing coins are offered for diamonds) and starts it.
        /// </summary>
        private void PayAndStartRenovation()
        {
            int cost = roomInfo.RenovationCost;
            // A zero price skips RemoveCoins but still starts the renovation.
            if (GameState.Get().CoinAmount >= cost)
            {
                if (cost > 0)
                {
                    GameState.Get().RemoveCoins(cost, EconomySource.BuildingBuilt, true);
                }
                StartRenovation();
                return;
            }
            List<IMissingResource> missing = new List<IMissingResource>();
            // The shortfall is offered, not the price. Example: with a price of 500 and 320 coins,
            // a MissingCoin of 180 is listed.
            missing.Add(new MissingCoin(cost - GameState.Get().CoinAmount, MissingResoucesCategory.Building.ToString(), Tag));
            NotEnoughResourcesInitializer initializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            // The callback passed to the popup removes the full price and then starts the
            // renovation.
            initializer.Open(missing, false, () =>
            {
                GameState.Get().RemoveCoins(cost, EconomySource.BuildingBuilt, true);
                StartRenovation();
            }, null, null);
        }

        private void StartRenovation()
        {
            ExternalHouseState = EExternalHouseState.renewing;
            // A negative time is clamped to 0, and a time of 0 goes straight to readyToOpen in the
            // same call.
            renovationTimeLeft = Mathf.Max(0, roomInfo.RenovatingTimeSeconds);
            SoundsController.Instance.PlayConstruction();
            if (renovationTimeLeft <= 0)
            {
                ExternalHouseState = EExternalHouseState.readyToOpen;
            }
        }

        private void OpenRoom()
        {
            // The state changes before the experience is granted. A later tap on a renewed room
            // falls to the default case, so the experience is given once.
            ExternalHouseState = EExternalHouseState.renewed;
            int exp = roomInfo.ExpRecived;
            if (exp > 0)
            {
                GameState.Get().AddResource(ResourceType.Exp, exp, EconomySource.BuildingBuilt, false);
                // The experience counter is raised by exp in the particle's callback, not here.
                ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Exp, GetHoverPosition(), exp, 0f, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () =>
                {
                    GameState.Get().UpdateCounter(ResourceType.Exp, exp);
                });
            }
            SoundsController.Instance.PlayMagicPoof();
        }

        public override void IsoUpdate()
        {
            base.IsoUpdate();
            if (ExternalHouseState == EExternalHouseState.renewing)
            {
                // Example: with 0.5 s left and a 0.6 s frame, the timer reaches -0.1, is reset to
                // 0, and the room becomes readyToOpen.
                renovationTimeLeft -= Time.deltaTime;
                if (renovationTimeLeft <= 0)
                {
                    renovationTimeLeft = 0;
                    ExternalHouseState = EExternalHouseState.readyToOpen;
                }
            }
        }

        /// <summary>
        /// Message 1 carries the seconds the game spent away; they are applied to the timers.
        /// </summary>
        public override void Notify(int id, object parameters = null)
        {
            base.Notify(id, parameters);
            // Other ids, or parameters that are not a float, reach only the base class.
            if (id == 1 && parameters is float)
            {
                EmulateTime((float)parameters);
            }
        }

        public override void EmulateTime(float time)
        {
            base.EmulateTime(time);
            // Zero or negative time is ignored. Example: 100 s left and 250 s away gives 0 and
            // readyToOpen.
            if (ExternalHouseState == EExternalHouseState.renewing && time > 0)
            {
                renovationTimeLeft = Mathf.Max(0f, renovationTimeLeft - time);
                if (renovationTimeLeft <= 0)
                {
                    ExternalHouseState = EExternalHouseState.readyToOpen;
                }
            }
        }

        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            // Each field is parsed on its own. An unknown state keeps the current one, and an
            // unreadable time keeps the current timer.
            string[] parts = save.Split(';');
            if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            {
                string[] data = parts[1].Split(DATA_SEPARATOR);
                EExternalHouseState loadedState;
                if (data.Length > 0 && Enum.TryParse(data[0], out loadedState))
                {
                    ExternalHouseState = loadedState;
                }
                float timeLeft;
                // Invariant culture matches the dot that SaveToString writes, whatever the device
                // locale.
                if (data.Length > 1 && float.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out timeLeft))
                {
                    renovationTimeLeft = Mathf.Max(0f, timeLeft);
                }
            }
            // The base class gets the whole string, including the room's field.
            base.LoadFromString(save, timePassed, actionsDone);
        }

        protected override string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.SaveToString());
            builder.Append(";");
            builder.Append(Checkers.CheckedEnumValue(ExternalHouseState));
            builder.Append(DATA_SEPARATOR);
            // At most two decimals are kept, e.g. 12.345 is saved as "12.35".
            builder.Append(Mathf.Max(0f, renovationTimeLeft).ToString("0.##", CultureInfo.InvariantCulture));
            return builder.ToString();
        }
    }
}
