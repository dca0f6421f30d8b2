/*
 * Shows an upgrade badge on a storage building once the player holds enough of each of three
 * special items for the building's current level. The check picks three entries from itemRefs
 * depending on whether the building is an ElixirTank. It compares each held count with that
 * building's actual level. Clicking the badge forwards to the building's own OnClick.
 */
using Hospital;

namespace BadgeSystem
{
    public class StorageBadge : BaseObjectBadge, IBadges
    {
        private ProductionRotatable _productionRotatable;

        /// <summary>
        /// Six references in two groups of three. The first three serve the non-tank storage and
        /// the last three serve ElixirTank.
        /// </summary>
        private MedicineRef[] itemRefs = new MedicineRef[]
        {
        new MedicineRef(MedicineType.Special, 0),
        new MedicineRef(MedicineType.Special, 1),
        new MedicineRef(MedicineType.Special, 2),
        new MedicineRef(MedicineType.Special, 4),
        new MedicineRef(MedicineType.Special, 5),
        new MedicineRef(MedicineType.Special, 6),
        };

        public StorageBadge()
        {
        }

        public override bool Initialize(RotatableObject rotatableObject)
        {
            bool isSuccess = base.Initialize(rotatableObject);
            if (!isSuccess)
            {
                SetState(BadgeType.Empty);
                return isSuccess;
            }
            // The cast requires the object to be a ProductionRotatable. Any other type throws
            // InvalidCastException here.
            _productionRotatable = (ProductionRotatable)_rotatableObject;
            return true;
        }

        public override BadgeImageData GetCurrentBadgeToShow()
        {
            if (isStorageUpgradePossible())
            {
                return SetState(BadgeType.StorageUpgradePossible);
            }
            return SetState(BadgeType.Empty);
        }

        protected override BadgeImageData SetState(BadgeType type)
        {
            BadgeImageData badgeDataFromState = new BadgeImageData();
            switch (type)
            {
                case (BadgeType.StorageUpgradePossible):
                    badgeDataFromState = StorageUpgradePossible();
                    break;
                default:
                    badgeDataFromState = SetEmptyBadge();
                    break;
            }

            return new BadgeImageData()
            {
                badgeType = type,
                badgeBackground = badgeDataFromState.badgeBackground,
                badgeIcon = badgeDataFromState.badgeIcon,
                badgeIconScale = badgeDataFromState.badgeIconScale,
                badgeIconRotate = badgeDataFromState.badgeIconRotate,
                badgeSubIcon = badgeDataFromState.badgeSubIcon,
                text = badgeDataFromState.text,
                onClickAction = badgeDataFromState.onClickAction,
                isGlowActive = badgeDataFromState.isGlowActive,
                isRoomColliderEnabled = badgeDataFromState.isRoomColliderEnabled,
                isMainColliderEnabled = badgeDataFromState.isMainColliderEnabled,
                hasPremiumTimer = badgeDataFromState.hasPremiumTimer
            };
        }

        private bool isStorageUpgradePossible()
        {
            if (isInVisitingMode) return false;
            GameState state = GameState.Get();
            MedicineRef[] itemsRef = new MedicineRef[3];
            int tierIndex;

            // ElixirTank uses the last three references and the tank's level. Any other production
            // building uses the first three and ElixirStore's level.
            if (_productionRotatable is ElixirTank)
            {
                itemsRef[0] = itemRefs[3];
                itemsRef[1] = itemRefs[4];
                itemsRef[2] = itemRefs[5];
                tierIndex = GameState.Get().ElixirTank.actualLevel;
            }

            else
            {
                itemsRef[0] = itemRefs[0];
                itemsRef[1] = itemRefs[1];
                itemsRef[2] = itemRefs[2];
                tierIndex = GameState.Get().ElixirStore.actualLevel;
            }

            // The level is the required count for each item. For example, level 3 with held counts
            // 3, 4 and 2 gives 0, -1 and 1, so the third item is short and no badge shows.
            // Surpluses give negative values and still pass.
            int item1ToCollect = tierIndex - state.GetCureCount(itemsRef[0]);
            int item2ToCollect = tierIndex - state.GetCureCount(itemsRef[1]);
            int item3ToCollect = tierIndex - state.GetCureCount(itemsRef[2]);

            if (item1ToCollect <= 0 && item2ToCollect <= 0 && item3ToCollect <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private BadgeImageData StorageUpgradePossible()
        {
            OpenStorageUI();
            // Sets the click before building, so the returned data carries the storage click.
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeType = BadgeType.StorageUpgradePossible,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.UpgradeIcon),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.UpgradeIcon),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.UpgradeIcon),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private void OpenStorageUI()
        {
            // The click delegates to the building's own OnClick, and no badge refresh is requested
            // here.
            _OnClick =
                () =>
                {
                    this._productionRotatable.OnClick();
                };

        }
    }
}
