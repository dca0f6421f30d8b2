/*
 * Premium booster kinds; NONE is value zero, so an unset field holds it.
 */
namespace MyBeautyFactory.LootBox
{
	public enum PremiumBoosetr
	{
		NONE,
		RANDOM,
		HOSPITAL_COINS_AND_EXP,
		HAPPYHOUR
	}
}
