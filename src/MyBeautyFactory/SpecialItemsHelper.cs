/*
 * Maps an obstacle type to the Special item that removes it: tree gives 7, rock gives 8 and bush
 * gives 9.
 */
namespace MyBeautyFactory 
{
	public static class SpecialItemsHelper
	{
		private static int treeToolID = 7;
        private static int rockToolID = 8;
        private static int bushToolID = 9;

        public static MedicineRef GetObstacleRemovalTool(Hospital.ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case Hospital.ObstacleType.tree:
                    return new MedicineRef(MedicineType.Special, treeToolID);
                case Hospital.ObstacleType.rock:
                    return new MedicineRef(MedicineType.Special, rockToolID);
                case Hospital.ObstacleType.bush:
                    return new MedicineRef(MedicineType.Special, bushToolID);
                default:
                    // Any other obstacle type yields null, so callers must check the result before
                    // using it.
                    return null;
            }
        }
	}
}
