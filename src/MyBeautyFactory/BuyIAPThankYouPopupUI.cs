/*
 * Holds the thank-you popup's widgets and exposes one setter per part, which
 * BuyIAPThankYouViewStrategy calls in turn. The avatar is a copy of a prefab placed under
 * characterPivot and kept in currentCharacterAvatar, so later calls can replace it or keep it. The
 * labels take localization terms and show their translated text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class BuyIAPThankYouPopupUI : MonoBehaviour
    {
        [SerializeField] private Transform characterPivot;
        [SerializeField] private ButtonUI2 confirmButton;
        [SerializeField] private TextMeshProUGUI labelTop;
        [SerializeField] private TextMeshProUGUI labelBottom;

        [SerializeField] private GameObject coinsObject;
        [SerializeField] private GameObject diamondObject;

        private GameObject currentCharacterAvatar;

        /// <summary>
        /// A null prefab changes nothing. With destroyAtInit, the old copy is destroyed and a new
        /// one is made on every call; without it, a copy is made only if none exists, so the first
        /// avatar stays.
        /// </summary>
        public void SetCharacterAvatar(GameObject characterAvatar, bool destroyAtInit = true)
        {
            if (characterAvatar != null)
            {
                if (destroyAtInit)
                {
                    if (currentCharacterAvatar != null)
                    {
                        Destroy(currentCharacterAvatar);
                    }
                    InstantiateAvatarGameObject(characterAvatar);
                }
                else
                {
                    if (currentCharacterAvatar == null)
                    {
                        InstantiateAvatarGameObject(characterAvatar);
                    }
                }
            }
        }

        public void SetCoinsObjectActive(bool setActive)
        {
            coinsObject.SetActive(setActive);
        }
        public void SetDiamondsObjectActive(bool setActive)
        {
            diamondObject.SetActive(setActive);
        }

        private void InstantiateAvatarGameObject(GameObject characterAvatar)
        {
            // Local position and scale are reset after parenting so the copy sits at the pivot's
            // origin at unit size, whatever the prefab's own values are.
            currentCharacterAvatar = Instantiate(characterAvatar, new Vector3(0f, 0f, 0f),
                                        Quaternion.identity, characterPivot);
            currentCharacterAvatar.transform.SetParent(characterPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;

            currentCharacterAvatar.SetActive(true);
        }

        public void SetConfirmButtonActive(bool setActive)
        {
            confirmButton.SetButtonActive(setActive);
        }
        public void SetConfirmButton(ButtonUI2Data buttonData)
        {
            confirmButton.SetButton(buttonData);
        }

        public void SetTopLabelTerm(string term)
        {
            // Shows the text that I2 Localization returns for the term.
            labelTop.text = I2.Loc.ScriptLocalization.Get(term);
        }
        public void SetBottomLabelTerm(string term)
        {
            labelBottom.text = I2.Loc.ScriptLocalization.Get(term);
        }
    }
}
