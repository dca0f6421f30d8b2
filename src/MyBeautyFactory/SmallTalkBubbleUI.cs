/*
 * Renders one speech bubble: its text, background sprite, side padding, pivot corner, and an
 * avatar spawned under a staff or customer pivot. The style strategies call its setters with a
 * bool that picks between paired inspector values. Each enable scales the background from zero to
 * endScale along a curve. Spawned avatars belong to this object and are replaced on the next set
 * call.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

namespace MyBeautyFactory
{
    public class SmallTalkBubbleUI : MonoBehaviour
    {
        [SerializeField]
        private Image bubbleBg;

        [SerializeField]
        private VerticalLayoutGroup bubbleLayout;

        /// <summary>
        /// Avatar instances that are currently spawned. Each Set...Avatar call destroys the one it
        /// holds before spawning another.
        /// </summary>
        private GameObject currentCustomerAvatar;

        private GameObject currentStaffAvatar;

        [SerializeField]
        private Transform customerAvatarPivot;

        [SerializeField]
        private Vector2 customerBubblePivot = new Vector2(1, 1);

        [SerializeField]
        private Sprite customerBubbleBgSprite;

        [SerializeField]
        private Vector3 endScale = new Vector3(1, 1, 1);

        [SerializeField]
        private int narrowMargin = 40;

        [SerializeField]
        private UIScaleAnimation2 scaleAnimator;

        [SerializeField]
        private AnimationCurveReference showBubbleAnimationCurve;

        [SerializeField]
        private Transform staffAvatarPivot;

        [SerializeField]
        private Vector2 staffBubblePivot = new Vector2(0, 1);

        [SerializeField]
        private Sprite staffBubbleBgSprite;

        [SerializeField]
        private TextMeshProUGUI textBubble;

        [SerializeField]
        private int wideMargin = 80;

        /// <summary>
        /// OnEnable runs every time the object is activated, so hiding and reshowing the bubble
        /// replays the opening animation.
        /// </summary>
        private void OnEnable()
        {
            ShowBubbleOpenAnimation();
        }

        public void SetBubbleActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetStaffAvatarActive(bool setActive)
        {
            staffAvatarPivot.gameObject.SetActive(setActive);
        }

        public void SetCustomerAvatarActive(bool setActive)
        {
            customerAvatarPivot.gameObject.SetActive(setActive);
        }

        public void SetBubbleText(string bubbleText)
        {
            textBubble.text = bubbleText;
        }

        public void SetBubbleBg(bool isStaff)
        {
            bubbleBg.sprite = isStaff ? staffBubbleBgSprite : customerBubbleBgSprite;
        }

        public void SetBubbleLayout(bool isStaff)
        {
            // Padding mirrors by speaker. With the default margins, a staff bubble gets left 40
            // and right 80, and a customer bubble gets left 80 and right 40.
            bubbleLayout.padding.left = isStaff ? narrowMargin : wideMargin;
            bubbleLayout.padding.right = isStaff ? wideMargin : narrowMargin;
        }

        public void SetBubblePivot(bool isStaff)
        {
            // Default pivots are (0,1) for staff and (1,1) for customer, the top-left or top-right
            // corner of the background. That corner is also the point the zero-to-endScale
            // animation grows from.
            SetBubblePivotPosition(isStaff ? staffBubblePivot : customerBubblePivot);
        }

        public void SetStaffAvatar(GameObject staffAvatarPrefab)
        {
            if (currentStaffAvatar != null)
            {
                Destroy(currentStaffAvatar);
            }

            // The old avatar has already been destroyed at this point, so passing a null prefab
            // simply leaves the staff pivot empty.
            if (staffAvatarPrefab == null)
            {
                return;
            }

            currentStaffAvatar = Instantiate(staffAvatarPrefab, new Vector3(0, 0, 0),
                Quaternion.identity, staffAvatarPivot);
            // Position and scale are reset after parenting, so the avatar sits exactly on the
            // pivot at unit scale whatever transform the prefab carries.
            currentStaffAvatar.transform.localPosition = Vector3.zero;
            currentStaffAvatar.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            if (currentCustomerAvatar != null)
            {
                Destroy(currentCustomerAvatar);
            }

            // Both the prefab and the avatar data are required; if either is null, the pivot is
            // left empty.
            if (customerAvatarPrefab == null || customerAvatarData == null)
            {
                return;
            }

            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
            currentCustomerAvatar.transform.localPosition = new Vector3(0, 0, 0);
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
        }

        private void ShowBubbleOpenAnimation()
        {
            bubbleBg.transform.localScale = new Vector3(0, 0, 0);
            scaleAnimator.StartUIScaleAnimation(endScale, showBubbleAnimationCurve.Value);
        }

        private void SetBubblePivotPosition(Vector2 pivotToSet)
        {
            bubbleBg.GetComponent<RectTransform>().pivot = pivotToSet;
        }
    }
}
