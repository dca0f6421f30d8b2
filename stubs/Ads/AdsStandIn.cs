// Stand-in for the rewarded-ads SDK: an ad is always ready and reports it was watched to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdsStandIn
{
    /// <summary>How a shown ad ended, as the SDK reports it.</summary>
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    /// <summary>
    /// Rewarded ads by placement name. Every placement is loaded at once and stays ready; a shown ad
    /// reports Finished on the next frame, as the SDK's callback would after the player watched it.
    /// </summary>
    public static class RewardedAds
    {
        private static readonly List<string> shown = new List<string>();

        /// <summary>The placements shown in this process, oldest first.</summary>
        public static IReadOnlyList<string> Shown
        {
            get { return shown; }
        }

        public static bool IsReady(string placement)
        {
            return !string.IsNullOrEmpty(placement);
        }

        /// <summary>Answers on the next frame that the placement has loaded.</summary>
        public static void Load(string placement, Action<bool> onLoaded)
        {
            Debug.Log("Ads stand-in: load " + placement);
            PlayerLoop.Post(delegate
            {
                if (onLoaded != null)
                {
                    onLoaded(IsReady(placement));
                }
            });
        }

        /// <summary>Shows the ad; the result arrives on the next frame.</summary>
        public static void Show(string placement, Action<ShowResult> onResult)
        {
            if (!IsReady(placement))
            {
                PlayerLoop.Post(delegate
                {
                    if (onResult != null)
                    {
                        onResult(ShowResult.Failed);
                    }
                });
                return;
            }
            shown.Add(placement);
            Debug.Log("Ads stand-in: showing " + placement + ", it will be watched to the end");
            PlayerLoop.Post(delegate
            {
                if (onResult != null)
                {
                    onResult(ShowResult.Finished);
                }
            });
        }
    }
}
