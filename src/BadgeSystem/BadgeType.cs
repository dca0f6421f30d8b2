/*
 * States a badge can report, covering client, treatment, income, storage, wave and advertising
 * cases. Values run from 0 to 20 with no gaps, and Empty is 0, so an uninitialized BadgeType field
 * reads as Empty.
 */
namespace BadgeSystem
{
    public enum BadgeType
    {
        Empty = 0,
        WaitingForNewClient = 1,
        NewClient = 2,
        TreatmentToStart = 3,
        TreatmentInProgress = 4,
        TreatmentFinished = 5,
        BeautyPackFinished = 6,
        ChapterCompleted = 7,
        TipReadyToCollect = 8,
        SmallTalk = 9,
        LastSmallTalk = 10,
        IncomeToCollect = 11,
        StorageUpgradePossible = 12,
        TreatmentShowStars = 13,
        ClientsReadyToTreat = 14,
        NewWave = 15,
        RemoveObjectAdReady = 16,
        ClientAutoDiscardWillBeSoon = 17,
        WaveFinished = 18,
        WatchAdvertise = 19,
        ClientsPremiumReadyToTreat = 20,
    }
}
