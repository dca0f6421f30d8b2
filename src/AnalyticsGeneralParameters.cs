using DeltaDNA;

/// <summary>
/// The parameters every analytics event, transaction and engagement carries: the player's level,
/// experience and balances read from GameState at the moment of sending, and the spa name once the
/// sign has shown it. Before the game state exists only the name is added.
/// </summary>
public static class AnalyticsGeneralParameters
{
    /// <summary>
    /// Set by the spa sign whenever it shows a non-empty name, so events sent before the first
    /// rename already carry the saved name.
    /// </summary>
    public static string hospitalName = string.Empty;

    private const string USER_LEVEL = "userLevel";
    private const string USER_XP = "userXP";
    private const string COIN_BALANCE = "coinBalance";
    private const string DIAMOND_BALANCE = "diamondBalance";
    private const string VOUCHER_BALANCE = "voucherBalance";
    private const string HOSPITAL_NAME = "hospitalName";

    /// <summary>
    /// Covers both GameEvent and Transaction, which share the GameEvent&lt;T&gt; base.
    /// </summary>
    public static void AddGeneralParameters<T>(GameEvent<T> gameEvent) where T : GameEvent<T>
    {
        if (gameEvent == null)
        {
            return;
        }
        GameState gameState = GameState.Get(true);
        if (gameState != null)
        {
            gameEvent.AddParam(USER_LEVEL, gameState.actualLevel);
            gameEvent.AddParam(USER_XP, gameState.ExperienceAmount);
            gameEvent.AddParam(COIN_BALANCE, gameState.CoinAmount);
            gameEvent.AddParam(DIAMOND_BALANCE, gameState.DiamondAmount);
            gameEvent.AddParam(VOUCHER_BALANCE, gameState.VoucherAmount);
        }
        if (!string.IsNullOrEmpty(hospitalName))
        {
            gameEvent.AddParam(HOSPITAL_NAME, hospitalName);
        }
    }

    public static void AddGeneralParameters(Engagement engagement)
    {
        if (engagement == null)
        {
            return;
        }
        GameState gameState = GameState.Get(true);
        if (gameState != null)
        {
            engagement.AddParam(USER_LEVEL, gameState.actualLevel);
            engagement.AddParam(USER_XP, gameState.ExperienceAmount);
            engagement.AddParam(COIN_BALANCE, gameState.CoinAmount);
            engagement.AddParam(DIAMOND_BALANCE, gameState.DiamondAmount);
            engagement.AddParam(VOUCHER_BALANCE, gameState.VoucherAmount);
        }
        if (!string.IsNullOrEmpty(hospitalName))
        {
            engagement.AddParam(HOSPITAL_NAME, hospitalName);
        }
    }
}
