/*
 * Standard booster kinds; NONE is value zero, so an unset field holds it.
 */
namespace MyBeautyFactory.LootBox
{
	public enum StandardBooster
	{
		NONE,
		RANDOM,
		DOCTOR_COINS,
		HOSPITAL_COINS,
		BED_COINS,
		HAPPYMINUTE,
		DOCTOR_EXP,
		HOSPITAL_EXP,
		BED_EXP,
	}
}
