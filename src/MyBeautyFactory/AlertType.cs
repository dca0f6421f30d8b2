/*
 * Alert kinds with fixed integer codes from 1 to 8, so stored or compared numbers stay stable; no
 * member is zero.
 */
namespace MyBeautyFactory
{
    public enum AlertType
    {
        NO_INTERNET_CONNECTION = 1,
        SERVER_CONNECTION_PROBLEM = 2,
        MAINTENANCE = 3,
        CRITICAL_LOCAL = 4,
        NEW_VERSION = 5,
        NON_ACTIVE = 6,
        TIME_ERROR = 7,
        WRONG_DEVICE_ERROR = 8
    }
}
