// Stand-in for UniAndroidPermission (Android runtime-permission plugin): no Android here, so every permission is held.
using System;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
    public static bool IsPermitted(AndroidPermission permission)
    {
        return true;
    }

    /// <summary>The permission is already held, so the request is granted at once.</summary>
    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        if (onAllow != null) onAllow();
    }
}
