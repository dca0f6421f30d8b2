// Stand-in for TapjoyUnity.Internal.ApiBindingAndroid (Tapjoy SDK): there is no Android runtime here, so installing binds nothing.
using UnityEngine;

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        private static bool installed;

        public static void Install()
        {
            if (installed)
            {
                return;
            }
            installed = true;
            Debug.Log("[Tapjoy] No Android runtime on this machine: the Android binding makes no native calls");
        }
    }
}
