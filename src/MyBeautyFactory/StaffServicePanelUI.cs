/*
 * Shows one staff member in the service list. It holds a single instantiated avatar under a pivot,
 * a staff button, a localized country label and a completion checkmark. The setters are called by
 * StaffServicePanelViewStrategy.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
    public class StaffServicePanelUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject checkmark;
        private GameObject currentStaffAvatar;
        [SerializeField]
        private Transform staffAvatarPivot;

        [SerializeField]
        private ButtonUI staffButton;
        /// <summary>
        /// This field is serialized, so SetStaffCountry relies on it being assigned in the
        /// inspector.
        /// </summary>
        [SerializeField]
        private Localize staffCountry;

        public ButtonUI GetStaffButton()
        {
            return staffButton;
        }

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetStaffAvatar(GameObject staffAvatarPrefab, UnityEngine.Events.UnityAction onClick)
        {
            // Any earlier avatar is destroyed first, so repeated calls leave at most one avatar
            // under the pivot.
            if (currentStaffAvatar != null)
            {
                Destroy(currentStaffAvatar);
            }

            // A null prefab leaves the pivot empty after the old avatar is removed.
            if (staffAvatarPrefab == null)
            {
                return;
            }
            
            currentStaffAvatar = Instantiate(staffAvatarPrefab, new Vector3(0, 0, 0), Quaternion.identity, staffAvatarPivot);
            // The local position and scale are reset after parenting, so the avatar sits on the
            // pivot at unit scale whatever the prefab's own transform holds.
            currentStaffAvatar.transform.localPosition = Vector3.zero;
            currentStaffAvatar.transform.localScale = Vector3.one;
            // The prefab must carry a StaffAvatarUI component, because its click is wired here
            // without a null check.
            currentStaffAvatar.GetComponent<StaffAvatarUI>().SetOnClick(onClick);
        }

        public void SetStaffButton(UnityEngine.Events.UnityAction onClick)
        {
            staffButton.SetButton(action: onClick);
        }

        public void SetStaffCountry(string countryTerm)
        {
            staffCountry.SetTerm(countryTerm, null);
        }

        public void SetCheckmarkActive(bool setActive)
        {
            checkmark.SetActive(setActive);
        }
    }
}
