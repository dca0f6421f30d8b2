/*
 * Holds references to each element of the production info panel and exposes setters for their text
 * and visibility. Strategies drive it: they hide the optional parts, then set text and re-enable
 * what the current state needs. Requirement entries come from a fixed inspector list of slot
 * controllers addressed by index. The unlock level is fed to a localization parameter rather than
 * written as text.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionInformationUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI addToQueueButton = null;
        [SerializeField] private TextMeshProUGUI cureTime = null;
        [SerializeField] private TextMeshProUGUI itemsInStorage = null;
        [SerializeField] private GameObject padlockIcon = null;
        /// <summary>
        /// A fixed pool of requirement slots assigned in the inspector; its count caps how many
        /// requirements can be shown.
        /// </summary>
        [SerializeField] private List<ProductionRequiredController> productionRequired = null;
        [SerializeField] private GameObject selectText = null;
        [SerializeField] private GameObject separator = null;
        [SerializeField] private GameObject storageImage = null;
        [SerializeField] private GameObject subtitle = null;
        [SerializeField] private GameObject timer = null;
        [SerializeField] private TextMeshProUGUI title = null;   
        [SerializeField] private GameObject unlockText = null;

        /// <summary>
        /// The parameter name the level value is written under; it must match the parameter used in
        /// the localized unlock text.
        /// </summary>
        [SerializeField] private string levelTag = "LVL";
        [SerializeField] private LocalizationParamsManager levelParamManager = null;
        
        public void SetTitleName(string name)
        {
            title.text = name;
        }
        
        public void SetCureTime(string time)
        {
            cureTime.text = time;
        }
        
        public void SetItemsInStorage(string inStorage)
        {
            itemsInStorage.text = inStorage;
        }

        /// <summary>
        /// Hides every slot, which has the same effect as SetProductionRequiredActive(false).
        /// </summary>
        public void ClearRequiredPanel()
        {
            for (int i = 0; i < productionRequired.Count; i++)
            {
                productionRequired[i].gameObject.SetActive(false);
            }
        }
        
        public void SetProductionRequired(int indeks, ProductionRequiredData data)
        {
            // The index must be below the slot count, or the List indexer throws
            // ArgumentOutOfRangeException.
            productionRequired[indeks].Initialize(data);
        }

        public void SetProductionRequiredActive(bool active)
        {
            // Toggles all slots together, including slots that hold no data.
            for (int i = 0; i < productionRequired.Count; i++)
            {
                productionRequired[i].gameObject.SetActive(active);
            }
        }
        public void SetStorageImageActive(bool active)
        {
            storageImage.SetActive(active);
        }

        public void SetTitleActive(bool active)
        {
            title.gameObject.SetActive(active);
        }

        public void SetCureTimeActive(bool active)
        {
            cureTime.gameObject.SetActive(active);
        }

        public void SetItemsInStorageActive(bool active)
        {
            itemsInStorage.gameObject.SetActive(active);
        }

        public void SetTimerImageActive(bool active)
        {
            timer.SetActive(active);
        }

        public void SetSubtitleActive(bool active)
        {
            subtitle.SetActive(active);
        }

        public void SetAddToQueueButtonActive(bool setActive)
        {
            // Goes through ButtonUI's own active setter rather than calling SetActive on a game
            // object.
            addToQueueButton.SetButtonActive(setActive);
        }

        public void SetAddToQueueButton(UnityAction onClick)
        {
            addToQueueButton.SetButton(onClick);
        }

        public void SetSelectTextActive(bool setActive)
        {
            selectText.SetActive(setActive);
        }

        public void SetUnlockTextActive(bool setActive)
        {
            unlockText.SetActive(setActive);
        }

        public void SetPadlockIconActive(bool setActive)
        {
            padlockIcon.SetActive(setActive);
        }

        public void SetLevelParamManagerActive(bool setActive)
        {
            levelParamManager.gameObject.SetActive(setActive);
        }

        public void SetSeparatorActive(bool setActive)
        {
            separator.SetActive(setActive);
        }

        public void SetLevelParam(int level)
        {
            // With the default tag, level 12 sets the parameter LVL to the string 12.
            levelParamManager.SetParameterValue(levelTag, level.ToString());
        }
    }
}
