/*
 * Reads one boolean flag from a parameter dictionary into a static holder. Initialize calls Parse,
 * and if Parse throws, it logs the message and leaves DeltaBadgeConfigValues as it was, which is
 * null before the first successful call.
 */
using System;
using System.Collections.Generic;

public class BadgeConfig
{
    public static BadgeConfigValueData DeltaBadgeConfigValues = null;
    private const string BADGE_HINT_SYSTEM_ENABLE_PARAMETER = "isMedicineBadgeHintSystemEnable";

    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            DeltaBadgeConfigValues = BadgeConfigValueData.Parse(parameters);
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.LogError(exception.Message);
        }
    }

    public class BadgeConfigValueData
    {
        public BadgeConfigValueData(bool isBadgesEnabled)
        {
            IsMedicineBadgeHintSystemEnable = isBadgesEnabled;
        }

        public bool IsMedicineBadgeHintSystemEnable
        {
            get; private set;
        }

        public static BadgeConfigValueData Parse(Dictionary<string, object> parameters)
        {
            // A missing key throws KeyNotFoundException, and an unconvertible value throws
            // FormatException or InvalidCastException, which Initialize catches.
            bool isBadgesEnabled = Convert.ToBoolean(parameters[BADGE_HINT_SYSTEM_ENABLE_PARAMETER]);
            BadgeConfigValueData badgeConfigValues = new BadgeConfigValueData(isBadgesEnabled);
            return badgeConfigValues;
        }
    }
}
