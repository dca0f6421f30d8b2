/*
 * View for the delivery popup. Its setters bind button and touch actions, texts, currency, the
 * timer, the speed-up and collect buttons, the car tooltip and its content, and a tier-indexed
 * package sprite. It also runs a parallax effect: SetParallexSpeed gives each scroll layer a
 * speed, Update shifts each layer's raw images by an accumulated offset every frame, and OnDisable
 * resets the offsets so the next opening starts unscrolled.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;
namespace MyBeautyFactory
{
    public class EnhancedDeliveryUI : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshProUGUI _textDescription;
        [SerializeField] private ButtonUI _closeButton;
        [SerializeField] private ButtonUI _infoButton;

        [SerializeField] private TMPro.TextMeshProUGUI _diamontsAmount;
        [SerializeField] private TMPro.TextMeshProUGUI _ticketAmount;
        /// <summary>
        /// A single touch handler carries both the press and the release action for the voucher
        /// counter.
        /// </summary>
        [SerializeField] private TouchHandler _VoucherToolTipTouchHandler;

        [Header("Order view")]
        [SerializeField] private TMPro.TextMeshProUGUI _timeToOrder;
        [SerializeField] private Transform _timeGameObject;
        [SerializeField] private ButtonUI _diamontSpeedUp;

        [Header("Collect view")]
        [SerializeField] private ButtonUI _collectOrder;
        [SerializeField] private TouchHandler _carToolTipTouchHandler;
        [SerializeField] private Transform _carToolTip;
        [SerializeField] private EnhancedDeliveryOrderCarTooltipUI enhancedDeliveryOrderCarTooltipUI;
        [SerializeField] private Image _collectPackageImage;
        [SerializeField] private Sprite[] _collectPackageSprites;

        [Space(7)]
        [SerializeField] private Animator _carAnimator;
        /// <summary>
        /// This must match a trigger parameter on _carAnimator's controller.
        /// </summary>
        private const string _CAR_FINISH_ORDER_TRIGGER = "EnhancementDeliverCarPackageOut";

        #region Public Methods

        [Header("Parallex Effect")]
        [SerializeField] private ScrollTextureData[] _textureScrollOffsetImages;
        [Serializable]
        public class ScrollTextureData
        {
            public string name;
            public RawImage[] rawImages;
            /// <summary>
            /// Speed and offset are runtime state: speed comes from SetParallexSpeed, and offset
            /// builds up in Update until OnDisable sets it back to zero.
            /// </summary>
            [HideInInspector] public float speed;
            [HideInInspector] public float offset = 0;
        }

        public void SetDescriptionText(string text)
        {
            _textDescription.text = text;
        }

        /// <summary>
        /// A null action also hides the button, so a caller can remove close by passing null.
        /// </summary>
        public void SetCloseButtonAction(UnityAction onClick)
        {
            _closeButton.SetOnClickAction(onClick);
            _closeButton.gameObject.SetActive(onClick != null);
        }

        public void SetInfoButtonAction(UnityAction onClick)
        {
            // The info button follows the same rule: a null action hides it.
            _infoButton.SetOnClickAction(onClick);
            _infoButton.gameObject.SetActive(onClick != null);
        }

        public void SetDiamontsAmount(string amount)
        {
            _diamontsAmount.SetText(amount);
        }

        public void SetTicketsAmount(string amount)
        {
            _ticketAmount.SetText(amount);
        }

        public void SetTouchVouchersToolTipHandlerDownAction(UnityAction action)
        {
            _VoucherToolTipTouchHandler.SetOnPointerDownHandler(action);
        }

        public void SetTouchVouchersToolTipHandlerUpAction(UnityAction action)
        {
            _VoucherToolTipTouchHandler.SetOnPointerUpHandler(action);
        }
        public void SetOrderCarToolTip()
        {
        }

        public void SetTimeToOrderText(string text)
        {
            _timeToOrder.text = text;
        }

        public void SetTimeObjectEnable(bool isOn)
        {
            _timeGameObject.gameObject.SetActive(isOn);
        }

        /// <summary>
        /// One call binds the click and writes the cost as the button label, so the label and the
        /// action come from the same caller.
        /// </summary>
        public void SetDiamontSpeedUpButtonAction(UnityAction onClick, int diamontAmount)
        {
            _diamontSpeedUp.SetOnClickAction(onClick);
            _diamontSpeedUp.SetButtonLabel(diamontAmount.ToString());
        }

        public void SetDiamontSpeedUpButtonEnable(bool isOn)
        {
            _diamontSpeedUp.gameObject.SetActive(isOn);
        }

        public void SetCollectOrderButtonAction(UnityAction onClick)
        {
            _collectOrder.SetOnClickAction(onClick);
        }

        public void SetCollectOrderButtonLabel(string text)
        {
            _collectOrder.SetButtonLabel(text);
        }

        public void SetCollectOrderButtonEnable(bool isOn)
        {
            _collectOrder.gameObject.SetActive(isOn);
        }

        public void SetCarTakeOrderAnimation()
        {
            _carAnimator.SetTrigger(_CAR_FINISH_ORDER_TRIGGER);
        }

        public void SetCarToolTipEnable(bool isOn)
        {
            _carToolTip.gameObject.SetActive(isOn);
        }

        public void ClearCarToolTipTouchHandlerActions()
        {
            _carToolTipTouchHandler.ClearHanlders();
        }

        public void SetCarToolTipTouchHandlerUpAction(UnityAction action)
        {
            _carToolTipTouchHandler.SetOnPointerUpHandler(action);
        }

        /// <summary>
        /// Binding the press handler also loads the tooltip content, so the tooltip shows the data
        /// supplied with this action.
        /// </summary>
        public void SetCarToolTipTouchHandlerDownAction(UnityAction action, EnhancedDeliveryOrderCarTooltipData data)
        {
            _carToolTipTouchHandler.SetOnPointerDownHandler(action);
            enhancedDeliveryOrderCarTooltipUI.SetEnhancedDeliveryOrderCarTooltipData(data);
        }

        /// <summary>
        /// Tier is 1-based, so tier 2 selects sprite index 1. Tier 0, a tier beyond the array, or a
        /// null or empty array leaves the current sprite unchanged.
        /// </summary>
        public void SetCollectPackageImage(int tier)
        {
            int index = tier - 1;

            if (_collectPackageSprites == null || _collectPackageSprites.Length == 0 || index < 0 || index >= _collectPackageSprites.Length)
            {
                return;
            }
            _collectPackageImage.sprite = _collectPackageSprites[index];
        }

        /// <summary>
        /// At least one speed is needed per layer. With 3 layers, {4, 15, 25} sets them to 4, 15
        /// and 25 and any extra entries are ignored; a shorter, null or empty array leaves every
        /// speed unchanged.
        /// </summary>
        public void SetParallexSpeed(float[] speedData)
        {
            if (_textureScrollOffsetImages == null || _textureScrollOffsetImages.Length == 0 || speedData == null || speedData.Length == 0 || speedData.Length < _textureScrollOffsetImages.Length)
            {
                return;
            }

            for (int i = 0; i < _textureScrollOffsetImages.Length; i++)
            {
                _textureScrollOffsetImages[i].speed = speedData[i];
            }
        }

        //Update parallex scroll effect
        private void Update()
        {
            if (_textureScrollOffsetImages == null || _textureScrollOffsetImages.Length == 0)
            {
                return;
            }
            for (int i = 0; i < _textureScrollOffsetImages.Length; i++)
            {
                if (_textureScrollOffsetImages[i].rawImages == null || _textureScrollOffsetImages[i].rawImages.Length == 0)
                {
                    return;
                }

                // The offset falls by 0.0001 times the speed every frame rather than per second:
                // speed 25 moves it 0.0025 per frame, and speed 0 keeps the layer still.
                _textureScrollOffsetImages[i].offset = _textureScrollOffsetImages[i].offset - 0.0001f * _textureScrollOffsetImages[i].speed;

                for (int j = 0; j < _textureScrollOffsetImages[i].rawImages.Length; j++)
                {
                    if (_textureScrollOffsetImages[i].rawImages[j] != null)
                    {
                        // Only the UV rect's x position moves, while width and height stay 1; null
                        // image slots are skipped.
                        _textureScrollOffsetImages[i].rawImages[j].uvRect = new Rect(_textureScrollOffsetImages[i].offset, 0f, 1f, 1f);
                    }
                }
            }
        }

        private void OnDisable()
        {
            // Only the offsets are reset; speeds stay as they are until the next SetParallexSpeed
            // call.
            if (_textureScrollOffsetImages != null && _textureScrollOffsetImages.Length > 0)
            {
                for (int i = 0; i < _textureScrollOffsetImages.Length; i++)
                {
                    _textureScrollOffsetImages[i].offset = 0;
                }
            }
        }
        #endregion
    }
}
