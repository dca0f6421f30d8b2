/*
 * Coordinates every ScreenBackground through two static lists: the registered backgrounds and an
 * ordered stack of (target, type) requests. Each show, hide or clear changes the stack and then
 * refreshes every registered background, and each background then chooses its own type's newest
 * entry. Backgrounds register and unregister themselves through AddToScreenBackgrounds and
 * RemoveFromScreenBackgrounds.
 */
using System.Collections.Generic;

public static class ScreenBackgroundManager
{
    public enum ScreenBackgroundType { none, plain, vignette, plainOverOther, plainDark, 
        vignetteClientCard, vignetteGiftbox, vignetteUnderHUD }

    /// <summary>
    /// Entries stay until RemoveFromScreenBackgrounds is called, and every refresh calls into each
    /// one present.
    /// </summary>
    static List<ScreenBackground> screenBackgrounds = new List<ScreenBackground>();
    static List<System.Collections.Generic.KeyValuePair<UnityEngine.Transform, ScreenBackgroundType>> screenBackgroundsOrder = 
        new List<System.Collections.Generic.KeyValuePair<UnityEngine.Transform, ScreenBackgroundType>>();
    public static void AddToScreenBackgrounds(ScreenBackground screenBackground)
    {
        screenBackgrounds.Add(screenBackground);
    }
    public static void RemoveFromScreenBackgrounds(ScreenBackground screenBackground)
    {
        screenBackgrounds.Remove(screenBackground);
    }

    public static void ShowScreenBackgroundOfType(UnityEngine.Transform target, ScreenBackgroundType type)
    {
        // plainOverOther keeps its type only when nothing else is shown. For example, with an
        // empty stack it is stored as plainOverOther, but with one vignette already present it is
        // stored as plain and drives the plain background.
        if (type == ScreenBackgroundType.plainOverOther && screenBackgroundsOrder.Count > 0)
        {
            type = ScreenBackgroundType.plain;
        }
       
        screenBackgroundsOrder.Add(new System.Collections.Generic.KeyValuePair<UnityEngine.Transform, ScreenBackgroundType>(target, type));
        RefreshScreenBackgrounds();
    }

    public static void HideScreenBackgroundOfType(UnityEngine.Transform target, ScreenBackgroundType type)
    {
        // Removes only the first pair equal to this target and type (plainOverOther may be stored as
        // plain), so a panel shown twice needs two hides.
        if (!screenBackgroundsOrder.Remove(new System.Collections.Generic.KeyValuePair<UnityEngine.Transform, ScreenBackgroundType>(target, type))
            && type == ScreenBackgroundType.plainOverOther)
        {
            // Fallback for a plainOverOther request that was stored as plain.
            screenBackgroundsOrder.Remove(new System.Collections.Generic.KeyValuePair<UnityEngine.Transform, ScreenBackgroundType>(target, ScreenBackgroundType.plain));
        }
        RefreshScreenBackgrounds();
    }
    public static void HideAllScreenBackground()
    {
        // Drops every request, so the following refresh hides every registered background.
        screenBackgroundsOrder.Clear();
        RefreshScreenBackgrounds();
    }

    static void RefreshScreenBackgrounds()
    {
        for (int i = 0; i < screenBackgrounds.Count; i++)
        {
            screenBackgrounds[i].RefreshScreenBackground(screenBackgroundsOrder);
        }
    }
}
