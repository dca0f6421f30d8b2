/*
 * Each strategy fills an EnhancedDeliveryUI for one delivery state. The base SetView first clears
 * the car tooltip touch handlers, then writes the shared title, button actions, currency amounts,
 * voucher tooltip handlers and parallax speed. Each subclass calls it first and then overrides or
 * adds state-specific settings, so its later calls win over the base values.
 */
using I2.Loc;
using MyBeautyFactory;
namespace MireTra
{
	public class EnhancedDeliveryBaseOrderViewStrategy
	{
		public virtual void SetView(EnhancedDeliveryData data, EnhancedDeliveryUI panel)
		{
			Clear(panel);
			panel.SetDescriptionText(data.titleText);
			panel.SetCloseButtonAction(data.closeButtonAction);
			panel.SetInfoButtonAction(data.infoButtonAction);
			panel.SetDiamontsAmount(data.diamontsAmount);
			panel.SetTicketsAmount(data.ticketsAmount);
			panel.SetTouchVouchersToolTipHandlerDownAction(data.touchVouchersToolTipHandlerDownAction);
			panel.SetTouchVouchersToolTipHandlerUpAction(data.touchVouchersToolTipHandlerUpAction);
			panel.SetParallexSpeed(data.parallexSpeed);
		}

		/// <summary>
		/// Called at the start of every SetView, so handlers from a previous state don't survive a
		/// switch to the take-order view, which sets none.
		/// </summary>
		public virtual void Clear(EnhancedDeliveryUI panel)
		{
			panel.ClearCarToolTipTouchHandlerActions();
		}
	}
	
	public class EnhancedDeliveryTakeOrderViewStrategy : EnhancedDeliveryBaseOrderViewStrategy
	{
		public override void SetView(EnhancedDeliveryData data, EnhancedDeliveryUI panel)
		{
			base.SetView(data, panel);
			// Replaces the close and info actions the base just set with null, so they do nothing
			// in this state.
			panel.SetCloseButtonAction(null);
			panel.SetInfoButtonAction(null);
			panel.SetDiamontSpeedUpButtonEnable(false);
			panel.SetCollectOrderButtonEnable(true);
			panel.SetCollectOrderButtonAction(data.collectOrderButtonAction);
			panel.SetCollectOrderButtonLabel(data.collectButtonText);
			panel.SetCollectPackageImage(data.enhancementTier); 
			panel.SetCarTakeOrderAnimation();
			panel.SetTimeObjectEnable(false);
		}
	}


	public class EnhancedDeliveryWaitOrderSpeedUpForFreeViewStrategy : EnhancedDeliveryBaseOrderViewStrategy
	{
		public override void SetView(EnhancedDeliveryData data, EnhancedDeliveryUI panel)
		{
			base.SetView(data, panel);
			panel.SetOrderCarToolTip();
			// Free speed-up state: the diamond speed-up button is hidden and collect is enabled,
			// alongside the remaining-time display and car tooltip.
			panel.SetDiamontSpeedUpButtonEnable(false);
			panel.SetCollectOrderButtonEnable(true);
			panel.SetCarToolTipTouchHandlerDownAction(data.carToolTipTouchHandlerDownAction, data.enhancedDeliveryOrderCarTooltipData);
			panel.SetCarToolTipTouchHandlerUpAction(data.carToolTipTouchHandlerUpAction);
			panel.SetTimeToOrderText(data.timeLeft); 
			panel.SetCollectOrderButtonAction(data.collectOrderButtonAction);
			panel.SetCollectOrderButtonLabel(data.collectButtonText);	 
			panel.SetTimeObjectEnable(true);
		}
	}

	public class EnhancedDeliveryWaitOrderViewStrategy : EnhancedDeliveryBaseOrderViewStrategy
	{
		public override void SetView(EnhancedDeliveryData data, EnhancedDeliveryUI panel)
		{
			base.SetView(data, panel);
			panel.SetOrderCarToolTip();
			// Paid waiting state, the reverse of the free one: diamond speed-up is shown with its
			// cost and collect is disabled.
			panel.SetDiamontSpeedUpButtonEnable(true);
			panel.SetCollectOrderButtonEnable(false);
			panel.SetCarToolTipTouchHandlerDownAction(data.carToolTipTouchHandlerDownAction, data.enhancedDeliveryOrderCarTooltipData);
			panel.SetCarToolTipTouchHandlerUpAction(data.carToolTipTouchHandlerUpAction);
			panel.SetTimeToOrderText(data.timeLeft);
			panel.SetDiamontSpeedUpButtonAction(data.speedUpDiamontsButtonAction, data.speedUpDiamontsCost); 
			panel.SetTimeObjectEnable(true);
		}		
	}
}
