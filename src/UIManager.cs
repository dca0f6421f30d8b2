using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Registry and stack of the UI panels. Each panel is a UIComponent whose panelType names it: it is
/// found in the loaded scene the first time it is asked for, or registered by hand with
/// addPanelReference (panels made at run time). Showing a panel puts it on top of the stack and
/// plays its opening animation; closing takes it off and plays the closing one, which leaves it
/// inactive. The HUD (the MainUI panel) is visible while no panel on the stack hides it.
/// The members are delegate fields, so callers may also subscribe to onShowPanel and onShowHUD with
/// += and -=; the manager's own handler is the first in each list, so a subscriber to onShowPanel
/// already sees the new panel on the stack.
/// </summary>
public static class UIManager
{
    public static Action<UiPanel> onShowPanel = ShowPanel;

    public static Action<UiPanel> onClosePanel = ClosePanel;

    public static Func<UiPanel, GameObject> onGetPanelReference = GetPanelReference;

    public static Func<UiPanel, bool> isPanelOnStack = IsPanelOnStack;

    public static Func<bool> isStackEmpty = IsStackEmpty;

    public static Func<int> stackCount = StackCount;

    public static Func<Stack<UIComponent>> getStack = GetStack;

    /// <summary>
    /// Raised each time the HUD becomes visible again after a panel that hid it has closed.
    /// </summary>
    public static Action onShowHUD;

    private static readonly Dictionary<UiPanel, UIComponent> panels = new Dictionary<UiPanel, UIComponent>();

    /// <summary>
    /// Top of the stack is the panel shown last.
    /// </summary>
    private static Stack<UIComponent> stack = new Stack<UIComponent>();

    private static bool hudVisible = true;

    /// <summary>
    /// Scale curves handed to UIComponent.Show and Close; a panel may use its own curves instead.
    /// The opening one overshoots a little and settles at full size; the closing one shrinks
    /// slightly before the panel goes inactive.
    /// </summary>
    private static readonly AnimationCurve openingCurve = new AnimationCurve(
        new Keyframe(0f, 0.85f), new Keyframe(0.15f, 1.04f), new Keyframe(0.25f, 1f));

    private static readonly AnimationCurve closingCurve = new AnimationCurve(
        new Keyframe(0f, 1f), new Keyframe(0.15f, 0.85f));

    /// <summary>
    /// Registers a panel made at run time (or replaces the one found in the scene).
    /// </summary>
    public static void addPanelReference(UiPanel panel, UIComponent component)
    {
        if (component == null)
        {
            Debug.LogWarning("UIManager: no UIComponent given for panel " + panel);
            return;
        }

        panels[panel] = component;
    }

    /// <summary>
    /// Forgets a panel registered by hand; a panel still on the stack is taken off without its
    /// closing animation, as it is about to go.
    /// </summary>
    public static void removePanelReference(UiPanel panel)
    {
        UIComponent component;
        if (panels.TryGetValue(panel, out component))
        {
            panels.Remove(panel);
            if (component != null && IsOnStack(component))
            {
                RemoveFromStack(component);
                ScreenBackgroundManager.HideScreenBackgroundOfType(component.transform, component.screenBackgroundType);
                RefreshHud();
            }
        }
    }

    public static bool IsHudVisible()
    {
        PruneStack();
        return ComputeHudVisible();
    }

    private static void ShowPanel(UiPanel panel)
    {
        UIComponent component = FindPanel(panel);
        if (component == null)
        {
            Debug.LogWarning("UIManager: panel " + panel + " is not in the scene");
            return;
        }

        PruneStack();

        // Showing a panel that is already on the stack leaves the stack as it is.
        if (IsOnStack(component))
        {
            if (!component.gameObject.activeSelf)
            {
                PlayShow(component);
            }
            return;
        }

        // A panel that closes all others clears the stack; otherwise only the panels marked as
        // closed by any other panel go.
        foreach (UIComponent onStack in stack.ToArray())
        {
            if (component.shouldCloseAll || onStack.isCloseByAll)
            {
                CloseComponent(onStack);
            }
        }

        stack.Push(component);
        PlayShow(component);

        if (component.screenBackgroundType != ScreenBackgroundManager.ScreenBackgroundType.none)
        {
            ScreenBackgroundManager.ShowScreenBackgroundOfType(component.transform, component.screenBackgroundType);
        }

        RefreshHud();
    }

    private static void ClosePanel(UiPanel panel)
    {
        // The loading scene has no tutorial to ask.
        if (TutorialController_MBF.Instance != null && !TutorialConditions_MBF.IsFulfilled(new CanClosePanelTutorialCondition(panel)))
        {
            return;
        }
        PruneStack();

        UIComponent component = null;
        foreach (UIComponent onStack in stack)
        {
            if (onStack.panelType == panel)
            {
                component = onStack;
                break;
            }
        }

        // A panel that is not on the stack is already closed.
        if (component == null)
        {
            return;
        }

        CloseComponent(component);
        RefreshHud();
    }

    private static void CloseComponent(UIComponent component)
    {
        RemoveFromStack(component);

        if (component.screenBackgroundType != ScreenBackgroundManager.ScreenBackgroundType.none)
        {
            ScreenBackgroundManager.HideScreenBackgroundOfType(component.transform, component.screenBackgroundType);
        }

        // The closing animation runs as a coroutine on the panel, which needs it active.
        if (component.gameObject.activeInHierarchy)
        {
            PlayClose(component);
        }
        else
        {
            component.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A panel whose animation data is missing (no canvas group or curves set on it) still shows:
    /// it is made active at full size.
    /// </summary>
    private static void PlayShow(UIComponent component)
    {
        try
        {
            component.Show(openingCurve);
        }
        catch (Exception exception)
        {
            Debug.LogWarning("UIManager: panel " + component.panelType + " shown without its animation: " + exception.Message);
            component.gameObject.SetActive(true);
            component.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// A panel whose animation data is missing still closes: it is made inactive.
    /// </summary>
    private static void PlayClose(UIComponent component)
    {
        try
        {
            component.Close(closingCurve);
        }
        catch (Exception exception)
        {
            Debug.LogWarning("UIManager: panel " + component.panelType + " closed without its animation: " + exception.Message);
            component.StopAllCoroutines();
            component.gameObject.SetActive(false);
        }
    }

    private static GameObject GetPanelReference(UiPanel panel)
    {
        UIComponent component = FindPanel(panel);
        return component == null ? null : component.gameObject;
    }

    private static bool IsPanelOnStack(UiPanel panel)
    {
        PruneStack();
        foreach (UIComponent onStack in stack)
        {
            if (onStack.panelType == panel)
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsStackEmpty()
    {
        PruneStack();
        return stack.Count == 0;
    }

    private static int StackCount()
    {
        PruneStack();
        return stack.Count;
    }

    private static Stack<UIComponent> GetStack()
    {
        PruneStack();
        return stack;
    }

    /// <summary>
    /// The registered panel, or the one of that type in the loaded scenes (inactive ones too);
    /// every panel found on the way is registered.
    /// </summary>
    private static UIComponent FindPanel(UiPanel panel)
    {
        UIComponent component;
        if (panels.TryGetValue(panel, out component) && component != null)
        {
            return component;
        }

        panels.Remove(panel);
        ScanScene();

        return panels.TryGetValue(panel, out component) ? component : null;
    }

    private static void ScanScene()
    {
        List<UIComponent> found = new List<UIComponent>();
        Scene scene = SceneManager.GetActiveScene();
        if (scene.IsValid())
        {
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                found.AddRange(root.GetComponentsInChildren<UIComponent>(true));
            }
        }
        // Panels kept across scenes (DontDestroyOnLoad) are found while they are active.
        found.AddRange(UnityEngine.Object.FindObjectsOfType<UIComponent>());

        foreach (UIComponent component in found)
        {
            UIComponent known;
            if (component == null || (panels.TryGetValue(component.panelType, out known) && known != null))
            {
                continue;
            }
            panels[component.panelType] = component;
        }
    }

    private static bool IsOnStack(UIComponent component)
    {
        foreach (UIComponent onStack in stack)
        {
            if (onStack == component)
            {
                return true;
            }
        }
        return false;
    }

    private static void RemoveFromStack(UIComponent component)
    {
        UIComponent[] topFirst = stack.ToArray();
        Stack<UIComponent> rest = new Stack<UIComponent>();
        for (int i = topFirst.Length - 1; i >= 0; i--)
        {
            if (topFirst[i] != component)
            {
                rest.Push(topFirst[i]);
            }
        }
        stack = rest;
    }

    /// <summary>
    /// Drops panels destroyed while on the stack (a scene change destroys them all).
    /// </summary>
    private static void PruneStack()
    {
        foreach (UIComponent onStack in stack)
        {
            if (onStack == null)
            {
                UIComponent[] topFirst = stack.ToArray();
                Stack<UIComponent> alive = new Stack<UIComponent>();
                for (int i = topFirst.Length - 1; i >= 0; i--)
                {
                    if (topFirst[i] != null)
                    {
                        alive.Push(topFirst[i]);
                    }
                }
                stack = alive;
                return;
            }
        }
    }

    private static bool ComputeHudVisible()
    {
        foreach (UIComponent onStack in stack)
        {
            if (!onStack.ignoreHudState && !onStack.isHudActive)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shows or hides the MainUI panel to match the stack and raises onShowHUD when it comes back.
    /// </summary>
    private static void RefreshHud()
    {
        bool visible = ComputeHudVisible();

        UIComponent hud = FindPanel(UiPanel.MainUI);
        if (hud != null && hud.gameObject.activeSelf != visible)
        {
            hud.gameObject.SetActive(visible);
        }

        bool becameVisible = visible && !hudVisible;
        hudVisible = visible;

        if (becameVisible && onShowHUD != null)
        {
            onShowHUD();
        }
    }
}
