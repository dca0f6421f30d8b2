/*
 * Loot box variants: blue, xmas and pink, with blue as the zero default.
 */
namespace MyBeautyFactory.LootBox
{
    public enum Box
	{
		blue,
		xmas,
		pink
	}
}
