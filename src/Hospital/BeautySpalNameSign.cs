/*
 * Shows the spa's name on a sign and opens the rename popup when the sign is clicked after it
 * unlocks. Start fills in a default name when the stored one is empty, writes it to the sign and
 * subscribes to level-up events; IsoDestroy removes that subscription. FireSignChangeParticles and
 * GiveExp are separate public effects: a timed particle burst, and an experience reward shown with
 * a flying gift particle.
 */
using I2.Loc;
using Hospital;
using SimpleUI;
using TMPro;
using UnityEngine;
using MyBeautyFactory;

namespace Hospital
{
    public class BeautySpalNameSign : SuperObjectWithVisiting
    {
        /// <summary>
        /// Level from which clicks open the rename popup; below it, a tutorial condition can still
        /// allow it.
        /// </summary>
        const int SIGN_UNLOCK_LVL = 3;

        [SerializeField]
        GameObject newBadge;
        public TextMeshPro nameOnSign;
        public ParticleSystem[] particles;

        [SerializeField]
        private Animator _badgeAnimator = null;

        [HideInInspector]
        public bool SignIndicatorVisible;

        /// <summary>
        /// Starts false, so CloseBadge does nothing until ShowBadge has opened the badge.
        /// </summary>
        private bool _badgeState = false;

        void Start()
        {
            // Only an exactly empty name is replaced; a null name is not.
            if (GameState.Get().HospitalName == string.Empty)
            {
                GameState.Get().HospitalName = "My Beauty Spa";
            }
            SetNameOnSign();
            GameState.OnLevelUp += GameState_OnLevelUp;
        }

        private void GameState_OnLevelUp()
        {
            // Reacts only on reaching level 4 exactly; the call closes the indicator badge if it
            // is open.
            if(GameState.Get().actualLevel == 4)
            {
                SetIndicatorVisible(true);
            }
        }

        public void SetNameOnSign()
        {
            SetNameOnSign(GameState.Get().HospitalName);

            // The analytics name is only overwritten with a non-empty value.
            if (!string.IsNullOrEmpty(GameState.Get().HospitalName))
            {
                AnalyticsGeneralParameters.hospitalName = GameState.Get().HospitalName;
            }
        }

        public void SetNameOnSign(string name)
        {
            nameOnSign.text = name;
        }

        public void FireSignChangeParticles()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].gameObject.SetActive(true);
            }
            // Invoke calls by method name, so DisableParticles must keep its name. The particles
            // are hidden again four seconds after the burst.
            Invoke("DisableParticles", 4f);

            SoundsController.Instance.PlayMagicPoof();
        }

        public void GiveExp(int amount, EconomySource source)
        {
            // Zero or negative amounts do nothing.
            if (amount <= 0)
            {
                return;
            }
            GameState.Get().AddResource(ResourceType.Exp, amount, source, false);
            // The experience is added at once, but the displayed counter is updated only when the
            // gift particle's completion callback runs.
            ReferenceHolder.Get().giftSystem.CreateGiftParticle(GiftType.Exp, transform.position, amount, 0.5f, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () => { GameState.Get().UpdateCounter(ResourceType.Exp, amount);}, true);
        }

        private void DisableParticles()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].gameObject.SetActive(false);
            }
        }

        public override void OnClick()
        {
            // Either reaching SIGN_UNLOCK_LVL or the tutorial condition unlocks the popup, which
            // is shown before it is initialized.
            if (GameState.Get().actualLevel >= SIGN_UNLOCK_LVL || TutorialConditions_MBF.IsFulfilled(new SpaSignOpenEnableTutorialCondition()))
            {
                UIManager.onShowPanel(UiPanel.BeautySpaNamePopup);
                BeautySpaNamePopupInitializer initter = UIManager.onGetPanelReference(UiPanel.BeautySpaNamePopup).GetComponent<BeautySpaNamePopupInitializer>();
                initter.Initialize();
                SoundsController.Instance.PlayKeyboardTyping();
            }
            else
            {
                // Produces the localized text followed by a space and the level, e.g. "<text> 3".
                string txt = string.Format("{0} {1}", ScriptLocalization.Get("UNLOCK_AT_LEVEL"), SIGN_UNLOCK_LVL);
                MessageController.instance.ShowMessage(txt);
            }
        }

        public void SetIndicatorVisible(bool setVisible)
        {
            CloseBadge();
        }

        private void ShowBadge()
        {
            if (!_badgeState)
            {
                _badgeAnimator.SetTrigger("Open");
                _badgeState = true;
            }
        }

        private void CloseBadge()
        {
            if (_badgeState)
            {
                _badgeAnimator.SetTrigger("Close");
                _badgeState = false;
            }
        }

        public override void IsoDestroy()
        {
            GameState.OnLevelUp -= GameState_OnLevelUp;
        }

    }
}
