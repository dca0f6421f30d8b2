/*
 * Decides when to ask the player for a rating and binds the rate-us popup to its data. OnLevelUp
 * and OnComeBackToSpa each either request a native review or open the popup through
 * RateUsInitializer. Because HasProperiOSVersion returns false, the popup path is the one taken.
 * State lives in PlayerPrefs: RateUsInitializer writes the shown key on "yes" and the last-level
 * key on "later".
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class RateUsController : SmartUI.IItemViewHolder<RateUsData, RateUsUI>
    {
        private RateUsViewStrategy viewStrategy = new RateUsViewStrategy();
        /// <summary>
        /// Only the key's presence is read; its stored value is not checked.
        /// </summary>
        public static string KEY_BOOL_RATE_US_SHOWN = "KEY_BOOL_RATE_US_SHOWN";
        public static string KEY_INT_RATE_US_LAST_LVL_DISPLAY = "KEY_INT_RATE_US_LAST_LVL_DISPLAY";

        public override void OnViewCreate()
        {
            SetData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        private void SetData(RateUsData data)
        {
            RateUsUI ui = GetPopupUI();

            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            viewStrategy.SetView(data, ui);
        }


        //  LEVEL UP RATE US
        public static void OnLevelUp(int level)
        {
            // Passes when the bundle allows asking again after a yes, or when the player never
            // said yes.
            if (BundleManager.GetRateUsBoolDisplayAfterYes() || !PlayerPrefs.HasKey(KEY_BOOL_RATE_US_SHOWN))
                if (HasConditionsForDisplayRateUs(level))
                {
                    if (HasProperiOSVersion())
                    {
                        NativeReviewRequest.RequestReview();
                    }
                    else
                    {
                        GameObject panelRef = UIManager.onGetPanelReference(UiPanel.RateUsPopup);
                        RateUsInitializer rateUsInitializer = panelRef.GetComponent<RateUsInitializer>();
                        rateUsInitializer.Open();
                    }
                }
        }

        public static void OnComeBackToSpa(StepTag stepTag)
        {
            // Only this step tag prompts, and no PlayerPrefs gate applies on this path.
            if (stepTag == StepTag.start_josh_chapter_hint_lvl5)
                if (HasProperiOSVersion())
                {
                    NativeReviewRequest.RequestReview();
                }
                else
                {
                    GameObject panelRef = UIManager.onGetPanelReference(UiPanel.RateUsPopup);
                    RateUsInitializer rateUsInitializer = panelRef.GetComponent<RateUsInitializer>();
                    rateUsInitializer.Open();
                }
        }

        private static bool HasConditionsForDisplayRateUs(int level)
        {
            // The level must be in the configured list and differ from the level where "later" was
            // last pressed. With the list {5, 10} and 5 stored, level 5 gives false and level 10
            // gives true.
            if (BundleManager.GetRateUsInitLevelList().Contains(level))
                if (PlayerPrefs.HasKey(KEY_INT_RATE_US_LAST_LVL_DISPLAY))
                {
                    if (PlayerPrefs.GetInt(KEY_INT_RATE_US_LAST_LVL_DISPLAY) != level)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

            return false;
        }

        private static bool HasProperiOSVersion()
        {
            return false;
        }
    }
}
