/*
 * Variants of the no-internet popup: NoInternet, ServerProblem, SWW and NonActive; NoInternet is
 * the zero default.
 */
namespace MyBeautyFactory
{
    public enum NoInternetConnectionPoupType
    {
        NoInternet,
        ServerProblem,
        SWW,
        NonActive
    }
}
