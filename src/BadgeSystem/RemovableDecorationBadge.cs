/*
 * Shows an ad badge over a removable decoration when a rewarded obstacle ad is available and no
 * hover panel is open; otherwise the badge is empty. GetCurrentBadgeToShow chooses the state and
 * SetState builds it. The badge's click forwards to the decoration component's own OnClick and
 * then requests a badge refresh.
 */
using Hospital;

namespace BadgeSystem
{
    public class RemovableDecorationBadge : BaseObjectBadge, IBadges
    {
        private BadgeImageData imageData;

        private bool IsHoverOpen()
        {
            if (UIController.get.ActiveHover != null)
                return true;

            return false;
        }

        public override bool Initialize(RotatableObject rotatableObject)
        {
            // _rotatableObject is assigned before base.Initialize, so it is set even when base
            // initialisation fails.
            this._rotatableObject = rotatableObject;
            bool isSuccess = base.Initialize(rotatableObject);
            if (!isSuccess)
            {
                SetState(BadgeType.Empty);
                return isSuccess;
            }
            return true;
        }

        public override BadgeImageData GetCurrentBadgeToShow()
        {
            // Any active hover hides the badge, even when an ad is ready.
            if (IsAdAvailable() && !IsHoverOpen())
            {
                return SetState(BadgeType.RemoveObjectAdReady);
            }
            return SetState(BadgeType.Empty);
        }
        protected override BadgeImageData SetState(BadgeType type)
        {
            BadgeImageData badgeDataFromState = new BadgeImageData();
            switch (type)
            {
                case (BadgeType.RemoveObjectAdReady):
                    badgeDataFromState = SetRemoveObstacleForAd();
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
                isRoomColliderEnabled = badgeDataFromState.isRoomColliderEnabled,
                isMainColliderEnabled = badgeDataFromState.isMainColliderEnabled,
                isGlowActive = badgeDataFromState.isGlowActive,
                hasPremiumTimer = badgeDataFromState.hasPremiumTimer
            };
        }

        private BadgeImageData SetRemoveObstacleForAd()
        {
            // After the decoration handles the click, the refresh makes every badge recheck its
            // state, including this one's ad availability.
            _OnClick =
                () =>
                {
                    _rotatableObject.GetComponent<RemovableDecoration>().OnClick();
                    BadgeNotificationCenter.onBadgeRefreshDemand();
                };

            // The icon comes from ResourcesHolder instead of the badge data, and scale and
            // rotation are not set. This builder enables the glow.
            return new BadgeImageData()
            {
                badgeType = BadgeType.RemoveObjectAdReady,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = ResourcesHolder.Get().RemoveForAdSprite,
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = true,
                isMainColliderEnabled = true,
                isGlowActive = true,
                hasPremiumTimer = false
            };
        }

        public bool IsAdAvailable()
        {
            if (isInVisitingMode) return false;
            // All three must hold: the player's level is at or above the ad unlock level, a
            // rewarded obstacle ad is available, and its daily limit is not reached. Visiting mode
            // always gives false.
            return GameState.Get().actualLevel >= AlgorithmHolder.GetUnlockLevelForAd() &&
                    AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_obstacle) &&
                    !AdsController.instance.IsAdOnDailyLimit(AdsController.AdType.rewarded_ad_obstacle);
        }
    }
}
