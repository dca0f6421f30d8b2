// Stand-in for DeltaDNA.AndroidNotifications (DeltaDNA SDK): Android push registration; this machine has no push service, so registering fails.
using System;

namespace DeltaDNA
{
    public class AndroidNotifications
    {
        internal AndroidNotifications()
        {
        }

#pragma warning disable 0067 // Registering never succeeds and no push notification arrives on this machine.
        public event Action<string> OnDidLaunchWithPushNotification;

        public event Action<string> OnDidReceivePushNotification;

        public event Action<string> OnDidRegisterForPushNotifications;
#pragma warning restore 0067

        public event Action<string> OnDidFailToRegisterForPushNotifications;

        /// <summary>
        /// Ignores showAlertWhileForeground and fails before returning, unlike the SDK, which
        /// passes the flag on and answers later.
        /// </summary>
        public void RegisterForPushNotifications(bool showAlertWhileForeground = false)
        {
            const string reason = "no Android push notification service on this machine";
            Logger.LogWarning("Android push registration failed: " + reason);
            if (OnDidFailToRegisterForPushNotifications != null)
            {
                OnDidFailToRegisterForPushNotifications(reason);
            }
        }
    }
}
