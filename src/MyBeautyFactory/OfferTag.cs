/*
 * Tags an offer can carry; none is the zero default.
 */
namespace MyBeautyFactory
{
    public enum OfferTag
    {
        none,
        advertisement,
        discount,
        sold
    }
}
