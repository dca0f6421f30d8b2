using UnityEngine;

/// <summary>
/// Diamond prices of speed-ups and of missing resources. Speed-ups are priced on the time still
/// left: the cost grows slower than the time (minutes to the power 0.8, rounded up), so any wait
/// that is not over costs at least one diamond and a finished one costs nothing. Queue slots and
/// vouchers take their prices from MiscConfig (or its built-in values when no config arrived).
/// </summary>
public static class DiamondCostCalculator
{
    /// <summary>
    /// Exponent of the speed-up curve over minutes left: 1 min costs 1, 10 min 7, 1 h 27, 1 day 337.
    /// </summary>
    private const float SPEED_UP_EXPONENT = 0.8f;

    /// <summary>
    /// Coins one diamond buys when coins are missing.
    /// </summary>
    private const int COINS_PER_DIAMOND = 10;

    /// <summary>
    /// Voucher price when MiscConfig did not arrive: the default of MiscConfigValueData.
    /// </summary>
    private const int DEFAULT_VOUCHER_COST_IN_DIAMONDS = 1;

    /// <summary>
    /// Price of finishing an action (production, treatment, wave, delivery) now. The smaller of
    /// the two times is taken as the time left, so a caller may pass them in either order.
    /// </summary>
    public static int GetCostForAction(float timeLeft, float totalTime, string tag = "")
    {
        return GetSpeedUpCost(Mathf.Min(timeLeft, totalTime > 0 ? totalTime : timeLeft));
    }

    /// <summary>
    /// Price of finishing a building or an unlock now; same curve as actions.
    /// </summary>
    public static int GetCostForBuilding(float timeLeft, float totalTime, string tag = "")
    {
        return GetSpeedUpCost(Mathf.Min(timeLeft, totalTime > 0 ? totalTime : timeLeft));
    }

    /// <summary>
    /// Price of one more queue slot for a queue that has queueSize slots now.
    /// </summary>
    public static int GetQueueSlotCost(int queueSize)
    {
        return GetMiscConfigValues().GetQueueSlotCostInDiamondPerLevel(Mathf.Max(0, queueSize));
    }

    public static int GetMissingCoinsCost(int missingCoins)
    {
        if (missingCoins <= 0)
        {
            return 0;
        }

        return Mathf.CeilToInt((float)missingCoins / COINS_PER_DIAMOND);
    }

    public static int GetMissingVoucherCost(int missingVouchers)
    {
        if (missingVouchers <= 0)
        {
            return 0;
        }

        int costPerVoucher = MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.voucherCostInDiamonds : DEFAULT_VOUCHER_COST_IN_DIAMONDS;
        return missingVouchers * Mathf.Max(1, costPerVoucher);
    }

    /// <summary>
    /// Positive energy is bought one diamond a unit.
    /// </summary>
    public static int GetMissingPositiveCost(int missingAmount)
    {
        return Mathf.Max(0, missingAmount);
    }

    private static int GetSpeedUpCost(float secondsLeft)
    {
        if (secondsLeft <= 0f || float.IsNaN(secondsLeft))
        {
            return 0;
        }

        float minutes = secondsLeft / 60f;
        return Mathf.Max(1, Mathf.CeilToInt(Mathf.Pow(minutes, SPEED_UP_EXPONENT)));
    }

    private static MiscConfig.MiscConfigValueData GetMiscConfigValues()
    {
        if (MiscConfig.MiscConfigValues != null)
        {
            return MiscConfig.MiscConfigValues;
        }

        return new MiscConfig.MiscConfigValueData(MiscConfig.elixirTankBaseValueFallback, MiscConfig.elixirTankIncrementationFallback,
            MiscConfig.elixirStorageBaseValueFallback, MiscConfig.elixirStorageIncrementationFallback, MiscConfig.minimumLevelForObstacleAdFallback,
            MiscConfig.isShowingAdAndRegularToolAvailableFallback, MiscConfig.hudAdOfferDiamondBadgeVisibleFallback,
            isCarBadgeVisible: MiscConfig.isShowingCarBadgeFallback);
    }
}
