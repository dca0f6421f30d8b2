/*
 * Scene references of the service info panel, with one setter per element, driven by the info
 * panel view strategies after their ClearView. The room name and left info text go through I2
 * Localization terms, and the required time goes through a shared time formatter. The medicine
 * list is a scroll manager rebuilt from data, and getters expose the button, bar and list to
 * controllers.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceInfoPanelUI : MonoBehaviour
    {
        [SerializeField] private GameObject requiredTimePanel;
        [SerializeField] private GameObject treatmentInfoPanelBg;
        [SerializeField] private GameObject coinsRewardPanel;
        [SerializeField] private GameObject expRewardPanel;
        /// <summary>
        /// Only toggled on and off; its text is never set by this code.
        /// </summary>
        [SerializeField] private GameObject treatmentInfoRightText;
        [SerializeField] private GameObject treatmentInfoCenterText;
        [SerializeField] private ButtonUI2 actionButton;
        /// <summary>
        /// Localize components: setting a term makes I2 Localization show that term's translation,
        /// so callers pass terms, not display text.
        /// </summary>
        [SerializeField] private Localize treatmentRoomNameText;
        [SerializeField] private Localize treatmentInfoLeftText;
        [SerializeField] private TextMeshProUGUI requiredTimeText;
        [SerializeField] private TextMeshProUGUI coinsAmountText;
        [SerializeField] private TextMeshProUGUI expAmountText;
        [SerializeField] private Image serviceFacilityImage;
        [SerializeField] private ProgressBarUI progressbar;
        [SerializeField] private ServiceRequiredMedicinesManager requiredMedicinesList;

        public void SetRequiredTimePanelActive(bool setActive)
        {
            requiredTimePanel.SetActive(setActive);
        }
        
        public void SetTreatmentInfoPanelBgActive(bool setActive)
        {
            treatmentInfoPanelBg.SetActive(setActive);
        }
        
        public void SetCoinsRewardPanelActive(bool setActive)
        {
            coinsRewardPanel.SetActive(setActive);
        }
        
        public void SetExpRewardPanelActive(bool setActive)
        {
            expRewardPanel.SetActive(setActive);
        }

        public void SetTreatmentInfoLeftTextActive(bool setActive)
        {
            // Toggles the Localize component's GameObject and leaves its term in place.
            treatmentInfoLeftText.gameObject.SetActive(setActive);
        }

        public void SetTreatmentInfoRightTextActive(bool setActive)
        {
            // Calling .gameObject on a GameObject returns the object itself, so this toggles
            // treatmentInfoRightText directly.
            treatmentInfoRightText.gameObject.SetActive(setActive);
        }
        
        public void SetTreatmentInfoCenterTextActive(bool setActive)
        {
            treatmentInfoCenterText.SetActive(setActive);
        }

        public void SetActionButtonActive(bool setActive)
        {
            // Showing and filling the button are separate calls, so strategies call both
            // SetActionButton and this.
            actionButton.gameObject.SetActive(setActive);
        }

        public void SetServiceFacilityImageActive(bool setActive)
        {
            serviceFacilityImage.gameObject.SetActive(setActive);
        }
        
        public void SetProgressbarActive(bool setActive)
        {
            progressbar.gameObject.SetActive(setActive);
        }

        public void SetRequiredMedicinesListActive(bool setActive)
        {
            requiredMedicinesList.gameObject.SetActive(setActive);
        }
        
        public void SetTreatmentRoomNameText(string term)
        {
            treatmentRoomNameText.SetTerm(term);
        }
        
        public void SetTreatmentInfoLeftText(string term)
        {
            treatmentInfoLeftText.SetTerm(term);
        }

        public void SetActionButton(ButtonUI2Data data)
        {
            actionButton.SetButton(data);
        }
        
        public void SetRequiredTimeText(int requiredTimeSeconds)
        {
            // How the seconds are formatted is left entirely to SimpleUI.TimeHelper.
            requiredTimeText.text = SimpleUI.TimeHelper.GetFormattedShortTime(requiredTimeSeconds);
        }

        public void SetCoinsAmountText(int amount)
        {
            // Plain integer text with no formatting; for example, 250 shows as "250".
            coinsAmountText.text = amount.ToString();
        }

        public void SetExpAmountText(int amount)
        {
            expAmountText.text = amount.ToString();
        }

        public void SetServiceFacilityImage(Sprite icon)
        {
            serviceFacilityImage.sprite = icon;
        }

        public void SetrequiredMedicinesList(List<ServiceRequiredMedicineData> data)
        {
            // Clearing before adding keeps repeated calls from stacking medicines. The data must
            // not be null, and an empty list leaves the list empty.
            requiredMedicinesList.ClearScroll();
            for (int i = 0; i < data.Count; i++)
            {
                requiredMedicinesList.AddView(data[i]);
            }
        }

        /// <summary>
        /// No strategy here sets the bar; callers drive it directly through this getter.
        /// </summary>
        public ProgressBarUI GetProgressbar()
        {
            return progressbar;
        }

        public ButtonUI2 GetActionButton()
        {
            return actionButton;
        }

        public ServiceRequiredMedicinesManager GetRequiredMedicinesList()
        {
            return requiredMedicinesList;
        }
    }
}
