/*
 * View of the level-up popup. It holds serialized references and exposes setters that the view
 * strategies call: button actions and visibility, the level number, the title term with its
 * parameters, and an animator trigger.
 */
using I2.Loc;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class LevelUpScreenUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private ButtonUI continueButton;
        [SerializeField] private UnlockedFeaturesScrollPanelManager unlockedFeatureScrollPanelManager;

        /// <summary>
        /// I2 Localization term keys picked in the inspector for the two title variants.
        /// </summary>
        [SerializeField, TermsPopup] private string NewLevelTerm;

        [SerializeField, TermsPopup] private string ToUnlockTerm;
        [SerializeField] private Localize title;
        [SerializeField] private LocalizationParamsManager titleLocParameter;
        /// <summary>
        /// Parameter names inside the localized title. SetNextLevelTitle fills them with current
        /// experience, goal experience and the next level number.
        /// </summary>
        [SerializeField] private string currentExpparameter = "0";
        [SerializeField] private string expGoalParameter = "1";

        [SerializeField] private string nextLevelParameter = "LEVEL";


        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private Animator anim;


        public void SetCloseButton(UnityEngine.Events.UnityAction closeAction)
        {
            closeButton.SetButton(closeAction);
        }

        public void SetContinueButton(UnityEngine.Events.UnityAction continueAction)
        {
            continueButton.SetButton(continueAction);
        }
        public void SetCloseButtonActive(bool setActive)
        {
            closeButton.gameObject.SetActive(setActive);
        }

        public void SetContinueButtonActive(bool setActive)
        {
            continueButton.gameObject.SetActive(setActive);
        }

        public void SetNewLevelTitle()
        {
            // The reached-level title takes no parameters.
            title.SetTerm(NewLevelTerm);
        }

        /// <summary>
        /// The next level comes from global state as actualLevel + 1, not from a passed value. At
        /// level 7 the title shows 8.
        /// </summary>
        public void SetNextLevelTitle(int currentExp, int goalExp)
        {
            title.SetTerm(ToUnlockTerm);

            titleLocParameter.SetParameterValue(currentExpparameter, currentExp.ToString(), true);
            titleLocParameter.SetParameterValue(expGoalParameter, goalExp.ToString(), true);
            titleLocParameter.SetParameterValue(nextLevelParameter, (GameState.Get().actualLevel + 1).ToString(), true);

        }

        public void SetLevel(int level)
        {
            // Shows the level as a plain number with no localization.
            levelText.text = level.ToString();
        }


        public UnlockedFeaturesScrollPanelManager GetUnlockedFeatureScroll()
        {
            return unlockedFeatureScrollPanelManager;
        }

        public void SetAnimatorTrigger(string trigger)
        {
            anim.SetTrigger(trigger);
        }

        /// <summary>
        /// Used by LevelUpScreenInitializer to anchor the tutorial arrow.
        /// </summary>
        public ButtonUI GetContinueButton()
        {
            return continueButton;
        }
    }
}
