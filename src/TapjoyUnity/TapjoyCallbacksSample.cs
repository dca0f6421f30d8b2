/*
 * Runtime callbacks subclass that always reports an empty Fyber user id.
 */
using UnityEngine;
using TapjoyUnity;

namespace TapjoyUnity {
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks {
        public TapjoyCallbacksSample() {}

        public override string GetFyberUserId() {
            return string.Empty;
        }
    }
}
