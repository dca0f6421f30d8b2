/*
 * Ready-indicator states for a cosmetic: none, normal or premium.
 */
namespace MyBeautyFactory
{
    public enum CosmeticReadyIndicatorType
    {
        None,
        Normal,
        Premium
    }
}
