/*
 * Plain data holder for one customer service panel. viewStrategy picks how these fields are laid
 * out, and each strategy reads only the fields its layout needs.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class CustomerServicePanelData
    {
        public string customerName = string.Empty;

        public CustomerAvatarData customerAvatarData;
        public GameObject customerAvatarPrefab;

        public int inQueueAmount;
        public int queueSize;

        public UnityAction onAddCustomerClick;
        public UnityAction enlargeClick;

        public CustomerServicePanelViewStrategy viewStrategy;

        /// <summary>
        /// Defaults to showing the enlarge button, and both strategies pass this value on
        /// unchanged.
        /// </summary>
        public bool enlargeQueueButtonVisible = true;
    }
}
