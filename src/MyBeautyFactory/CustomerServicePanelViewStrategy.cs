/*
 * Strategy objects that lay out a CustomerServicePanelUI from its data. Each one first hides the
 * shared optional widgets through ClearScreen, then wires callbacks, sets text and position, and
 * switches on only the widgets its state uses. NoCustomer shows the add-customer button and image
 * at x 0. Present shows the avatar, name, speed-up button and progress bar, shifted to x 70.
 */
namespace MyBeautyFactory
{
    public abstract class CustomerServicePanelViewStrategy
    {
        public abstract void SetView(CustomerServicePanelData customerServicePanelData, CustomerServicePanelUI customerServicePanelUI);

        /// <summary>
        /// Hides six widgets so a panel reused from the other state shows nothing stale. The
        /// enlarge button and the queue labels are not touched here, because every strategy sets
        /// them itself.
        /// </summary>
        protected void ClearScreen(CustomerServicePanelUI customerServicePanelUI)
        {
            customerServicePanelUI.SetAddCustomerButtonActive(false);
            customerServicePanelUI.SetSpeedUpButtonActive(false);
            customerServicePanelUI.SetProgressBarActive(false);
            customerServicePanelUI.SetCustomerNameActive(false);
            customerServicePanelUI.SetCustomerAvatarActive(false);
            customerServicePanelUI.SetAddClientImageActive(false);
        }
    }

    public class NoCustomerServicePanelViewStrategy : CustomerServicePanelViewStrategy
    {
        public override void SetView(CustomerServicePanelData customerServicePanelData, CustomerServicePanelUI customerServicePanelUI)
        {
            ClearScreen(customerServicePanelUI);
            customerServicePanelUI.SetAddCustomerButton(customerServicePanelData.onAddCustomerClick);
            customerServicePanelUI.SetEnlargeButton(customerServicePanelData.enlargeClick);
            customerServicePanelUI.SetPanelHorizontalPosition(0);
            customerServicePanelUI.SetQueueSize(customerServicePanelData.queueSize);
            customerServicePanelUI.SetInQueueAmount(customerServicePanelData.inQueueAmount);
            customerServicePanelUI.SetAddCustomerButtonActive(true);
            customerServicePanelUI.SetAddClientImageActive(true);
            customerServicePanelUI.SetEnlargeButtonVisible(customerServicePanelData.enlargeQueueButtonVisible);
        }
    }
    public class PresentCustomerServicePanelViewStrategy : CustomerServicePanelViewStrategy
    {
        public override void SetView(CustomerServicePanelData customerServicePanelData, CustomerServicePanelUI customerServicePanelUI)
        {
            ClearScreen(customerServicePanelUI);
            // This strategy sets neither the speed-up button's action nor the bar's values; other
            // code reaches them through the controller's GetSpeedupButton and GetProgressBar.
            customerServicePanelUI.SetEnlargeButton(customerServicePanelData.enlargeClick);
            // A null prefab or null avatar data leaves the pivot empty, even though the pivot is
            // switched on below.
            customerServicePanelUI.SetCustomerAvatar(customerServicePanelData.customerAvatarPrefab, customerServicePanelData.customerAvatarData);
            customerServicePanelUI.SetCustomerName(customerServicePanelData.customerName);
            customerServicePanelUI.SetPanelHorizontalPosition(70);
            customerServicePanelUI.SetQueueSize(customerServicePanelData.queueSize);
            customerServicePanelUI.SetInQueueAmount(customerServicePanelData.inQueueAmount);
            customerServicePanelUI.SetSpeedUpButtonActive(true);
            customerServicePanelUI.SetProgressBarActive(true);
            customerServicePanelUI.SetCustomerNameActive(true);
            customerServicePanelUI.SetCustomerAvatarActive(true);
            customerServicePanelUI.SetEnlargeButtonVisible(customerServicePanelData.enlargeQueueButtonVisible);
        }
    }
}
