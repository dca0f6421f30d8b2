/*
 * Infographic kinds, from Harvest and Production through to Basic; Harvest is the zero default.
 */
namespace MyBeautyFactory
{
    public enum InfographicType
    {
        Harvest,
        Production,
        Universal,
        Treating,
        RelaxHut,
        Voucher,
        Leather,
        Basic
    }
}
