/*
 * Shop screen view: setters write the title, the diamond and ticket labels, the close, back and
 * concierge button actions and visibility, and the voucher tooltip touch handlers. None of the
 * methods check their references, so every serialized field must be assigned before a strategy
 * uses it.
 */
using UnityEngine.Events;
using UnityEngine;
using TMPro;
using MyBeautyFactory;

namespace MireTra
{
    public class EnhancedShopUI : MonoBehaviour
    {
        // Screen Title
        [SerializeField] private TextMeshProUGUI screenTitle;

        // Close Button
        [SerializeField] public ButtonUI closeButton;

        // Currency Amount Label
        [SerializeField] private TextMeshProUGUI diamontsAmount;

        // Currency Amount Label
        [SerializeField] private TextMeshProUGUI ticketAmount;
        
        //Offers List
        [SerializeField] private EnhancedOffersScrollPanelManager offersPanel;
        
        //Back Button
        [SerializeField] public ButtonUI backButton;
        
        //Concierge Button
        [SerializeField] public ButtonUI conciergeButton;
        
        /// <summary>
        /// Single touch handler behind the voucher tooltip; the generic pointer methods below are
        /// routed to it too.
        /// </summary>
        [SerializeField] private TouchHandler _touchVouchersToolTipHandler;


        public void SetTitle(string title)
        {
            screenTitle.text = title;
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        public void SetBackButton(UnityAction onClick)
        {
            backButton.SetButton(onClick);
        }
        
        public void SetConciergeButton(UnityAction onClick)
        {
            conciergeButton.SetButton(onClick);
        }

        public void SetDiamontsAmount(string amount)
        {
            diamontsAmount.SetText(amount);
        }
        
        public void SetTicketsAmount(string amount)
        {
            ticketAmount.SetText(amount);
        }
        
        /// <summary>
        /// Visibility only; the action set by SetBackButton is left in place.
        /// </summary>
        public void SetBackButtonEnable(bool isOn)
        {
            backButton.gameObject.SetActive(isOn);
        }
        
        public void SetConciergeButtonEnable(bool isOn)
        {
            conciergeButton.gameObject.SetActive(isOn);
        }
        
        public void SetTouchVouchersToolTipHandlerDownAction(UnityAction action)
        {
	        _touchVouchersToolTipHandler.SetOnPointerDownHandler(action);
        }

        public void SetTouchVouchersToolTipHandlerUpAction(UnityAction action)
        {
	        _touchVouchersToolTipHandler.SetOnPointerUpHandler(action);
        }

        public void ClearTouchHandlers()
        {
            _touchVouchersToolTipHandler.ClearHanlders();
        }

        /// <summary>
        /// Same handler as the voucher tooltip setters, so a generic pointer action replaces the
        /// voucher one and the reverse.
        /// </summary>
        public void SetOnPointerDown(UnityAction action)
        {
            SetTouchVouchersToolTipHandlerDownAction(action);
        }

        public void SetOnPointerUp(UnityAction action)
        {
            SetTouchVouchersToolTipHandlerUpAction(action);
        }

        /// <summary>
        /// Currency here means diamonds; tickets are set only through SetTicketsAmount.
        /// </summary>
        public void SetCurrencyAmount(string amount)
        {
            SetDiamontsAmount(amount);
        }

        /// <summary>
        /// Returns the serialized offers list that the initializer fills through the controller.
        /// </summary>
        public EnhancedOffersScrollPanelManager GetOffersScroll()
        {
            return offersPanel;
        }
    }
}
