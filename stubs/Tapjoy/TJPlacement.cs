// Stand-in for TapjoyUnity.TJPlacement (Tapjoy SDK): a placement (the offerwall) whose content always loads; shown content is closed by the player on the next frame, no offer completed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public delegate void OnContentReadyHandler(TJPlacement placement);

        public delegate void OnContentDismissHandler(TJPlacement placement);

        private static readonly List<string> shown = new List<string>();

        private readonly string name;

        private bool contentReady;

        private TJPlacement(string name)
        {
            this.name = name;
        }

        public static event OnContentReadyHandler OnContentReady;

        public static event OnContentDismissHandler OnContentDismiss;

        /// <summary>The placements whose content was shown in this process, oldest first.</summary>
        public static IReadOnlyList<string> Shown
        {
            get { return shown; }
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            if (string.IsNullOrEmpty(placementName))
            {
                throw new ArgumentException("A placement needs a name", "placementName");
            }
            return new TJPlacement(placementName);
        }

        /// <summary>Asks for content; it is ready on the next frame.</summary>
        public void RequestContent()
        {
            Debug.Log("[Tapjoy] Requesting content for " + name);
            PlayerLoop.Post(delegate
            {
                contentReady = true;
                if (OnContentReady != null)
                {
                    OnContentReady(this);
                }
            });
        }

        public bool IsContentReady()
        {
            return contentReady;
        }

        /// <summary>Shows the loaded content; the player closes it on the next frame. Content is used up by showing it.</summary>
        public void ShowContent()
        {
            if (!contentReady)
            {
                Debug.LogWarning("[Tapjoy] No content ready for " + name);
                return;
            }
            contentReady = false;
            shown.Add(name);
            Debug.Log("[Tapjoy] Showing " + name);
            PlayerLoop.Post(delegate
            {
                if (OnContentDismiss != null)
                {
                    OnContentDismiss(this);
                }
            });
        }
    }
}
