/*
 * Fills the daily reward popup. It spawns the character avatar under a pivot, wires the collect
 * and double-for-ad buttons, initialises each day slot from the matching data entry, and shows or
 * hides the diamond and coin rows according to their amounts. The spawned avatar is kept in a
 * field, so later calls can either replace it or keep it.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace MyBeautyFactory
{
    public class DailyRewardPopupUI : MonoBehaviour
    {
        [SerializeField]
        private DailyRewardDayController[] days;

        [SerializeField]
        private Transform characterPivot;

        [SerializeField]
        private GameObject diamondsRewardIcon;

        [SerializeField]
        private GameObject coinsRewardIcon;

        [SerializeField]
        private TextMeshProUGUI diamondsAmount;

        [SerializeField]
        private TextMeshProUGUI coinsAmount;

        [SerializeField]
        private ButtonUI collectButton;

        [SerializeField]
        private ButtonUI2 doubleForAdButton;

        [SerializeField]
        private Image rewardIcon;

        /// <summary>
        /// The avatar this popup spawned. It is null until the first spawn and is the object
        /// destroyed on replacement.
        /// </summary>
        private GameObject currentCharacterAvatar;

        private void OnEnable()
        {
            UIComponent.OnShowed += RunAnimationOnShowed;
        }

        private void OnDisable()
        {
            UIComponent.OnShowed -= RunAnimationOnShowed;
        }

        /// <summary>
        /// A null prefab leaves any current avatar untouched. With destroyAtInit true, each call
        /// destroys the old avatar and spawns a new one. With false, an avatar is spawned only when
        /// none exists, so repeated calls keep the first.
        /// </summary>
        public void SetCharacterAvatar(GameObject characterAvatar,
                               bool destroyAtInit = true)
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

        private void InstantiateAvatarGameObject(GameObject characterAvatar)
        {
            // Instantiate with a position sets a world position, so the local position is reset
            // below to seat the avatar on the pivot. The scale is reset to one as well.
            currentCharacterAvatar =
                Instantiate(characterAvatar,
                            new Vector3(0, 0, 0),
                            Quaternion.identity,
                            characterPivot);

            currentCharacterAvatar.transform.SetParent(characterPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;

            // Activating the avatar lets a prefab saved inactive still appear.
            currentCharacterAvatar.SetActive(true);
        }

        public void SetCollectButton(UnityEngine.Events.UnityAction onClick)
        {
            collectButton.SetButton(onClick);
        }

        public void SetDoubleForAdButton(ButtonUI2Data data)
        {
            doubleForAdButton.SetButton(data);
        }

        public ButtonUI2 GetDoubleForAdButton()
        {
            return doubleForAdButton;
        }

        /// <summary>
        /// The slot count must equal the data length, and a mismatch updates nothing. For example,
        /// 7 slots with 6 entries leave every slot as it was.
        /// </summary>
        public void SetDaysList(DailyRewardDayData[] daysData)
        {
            if (days.Length != daysData.Length)
            {
                return;
            }

            for (var i = 0; i < days.Length; i++)
            {
                days[i].Initialize(daysData[i]);
            }
        }

        public void SetDiamondsReward(int amount)
        {
            // Zero or negative amounts hide both the icon and the text. For example, 0 hides the
            // row and 150 shows "150". SetCoinsReward follows the same rule.
            if (amount < 1)
            {
                diamondsRewardIcon.SetActive(false);
                diamondsAmount.gameObject.SetActive(false);
                return;
            }
            else
            {
                diamondsRewardIcon.SetActive(true);
                diamondsAmount.gameObject.SetActive(true);
            }

            diamondsAmount.text = amount.ToString();
        }

        public void SetCoinsReward(int amount)
        {
            if (amount < 1)
            {
                coinsRewardIcon.SetActive(false);
                coinsAmount.gameObject.SetActive(false);
                return;
            }
            else
            {
                coinsRewardIcon.SetActive(true);
                coinsAmount.gameObject.SetActive(true);
            }

            coinsAmount.text = amount.ToString();
        }

        public void SetRewardIcon(Sprite rewardSprite)
        {
            rewardIcon.sprite = rewardSprite;
        }

        private void RunAnimationOnShowed(UiPanel panel)
        {
            if (panel == UiPanel.DailyRewardPopup)
            {
            }
        }
    }
}
