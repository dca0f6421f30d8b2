/*
 * Contract for badge sources, set up with a RotatableObject and queried for BadgeImageData.
 */
using Hospital;

namespace BadgeSystem
{
    public interface IBadges
    {
        bool Initialize(RotatableObject rotatableObject);
        BadgeImageData GetCurrentBadgeToShow();
        BadgeImageData GetEmptyBadgeImageData();
    }
}
