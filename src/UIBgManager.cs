/*
 * Keeps a static list of (transform, background type) entries in the order they were added. After
 * a change, it looks up the most recent fade entry and the most recent vignette entry to choose
 * which background to show for which target.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UIBgManager
{
    #region Bg methods

    static List<KeyValuePair<Transform, BgType>> backgroundsOrder = new List<KeyValuePair<Transform, BgType>>();

    public enum BgType
    {
        none,
        fadeHierarchy,
        fade,
        vignette
    }

    public static void AddBg(Transform target, BgType bgType)
    {
        // A fadeHierarchy entry keeps its type only when the list is empty. Otherwise it is stored
        // as a plain fade, and the method returns without refreshing.
        if (bgType == BgType.fadeHierarchy && backgroundsOrder.Count > 0)
        {
            backgroundsOrder.Add(new KeyValuePair<Transform, BgType>(target, BgType.fade));
            return;
        }

        backgroundsOrder.Add(new KeyValuePair<Transform, BgType>(target, bgType));
        RefreshBg();
    }

    public static void RemoveLastBg()
    {
        // An empty list makes RemoveAt throw ArgumentOutOfRangeException.
        backgroundsOrder.RemoveAt(backgroundsOrder.Count - 1);
        RefreshBg();
    }

    static void RefreshBg()
    {
        RefreshFadeBg();
        RefreshVignetteBg();
    }

    static void RefreshVignetteBg()
    {
        // FindLast returns a default pair with a null Key when nothing matches, which is why the
        // target is checked for null.
        var key = backgroundsOrder.FindLast((KeyValuePair<Transform, BgType> x) => x.Value == BgType.vignette);
        var target = key.Key;


        if (target != null)
        {
            ShowVignetteBg(target);
        }
        else
            HideFadeBg();
    }

    static void ShowVignetteBg(Transform target)
    {
    }

    static void HideVignetteBg()
    {
    }


    static void RefreshFadeBg()
    {
        var key = backgroundsOrder.FindLast((KeyValuePair<Transform, BgType> x) => x.Value == BgType.fade);
        var target = key.Key;


        if (target != null)
        {
            ShowFadeBg(target);
        }
        else
            HideFadeBg();
    }

    static void ShowFadeBg(Transform target)
    {
    }

    static void HideFadeBg()
    {
    }


    #endregion
}
