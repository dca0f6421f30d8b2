// Stand-in for DeltaDNA.IosNotifications (DeltaDNA SDK): iOS push registration; this machine has no push service, so registering fails.
using System;

namespace DeltaDNA
{
    public class IosNotifications
    {
        internal IosNotifications()
        {
        }

#pragma warning disable 0067 // Registering never succeeds and no push notification arrives on this machine.
        public event Action<string> OnDidLaunchWithPushNotification;

        public event Action<string> OnDidReceivePushNotification;

        public event Action<string> OnDidRegisterForPushNotifications;
#pragma warning restore 0067

        public event Action<string> OnDidFailToRegisterForPushNotifications;

        /// <summary>
        /// Always fails at once, raising the failure event; the real SDK asks iOS to register
        /// instead.
        /// </summary>
        public void RegisterForPushNotifications()
        {
            const string reason = "no iOS push notification service on this machine";
            Logger.LogWarning("iOS push registration failed: " + reason);
            if (OnDidFailToRegisterForPushNotifications != null)
            {
                OnDidFailToRegisterForPushNotifications(reason);
            }
        }
    }
}
