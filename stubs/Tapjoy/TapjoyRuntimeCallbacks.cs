// Stand-in for TapjoyUnity.TapjoyRuntimeCallbacks (Tapjoy SDK): the base a game derives to answer the SDK's runtime questions.
namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks
    {
        public abstract string GetFyberUserId();
    }
}
