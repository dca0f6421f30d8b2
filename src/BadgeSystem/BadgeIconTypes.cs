/*
 * Icon kinds a badge can show, matched to sprites through MainBadgeSprite.badgeIconType. Members
 * carry explicit integer values from 0 to 12 with no gaps.
 */
namespace BadgeSystem
{
    public enum BadgeIconTypes
    {
        NewClient = 0,
        WaitingForClient = 1,
        BoxTier1 = 2,
        BoxTier2 = 3,
        BoxTier3 = 4,
        StoryIcon = 5,
        Coin = 6,
        UpgradeIcon = 7,
        ClientReadyToStart = 8,
        NewWave = 9,
        WaveFinished = 10,
        WatchAdvertise = 11,
        ClientPremiumReadyToStart = 12,
    }
}
