namespace Hospital
{
    /// <summary>
    /// Lets an obstacle type name the special item that removes it.
    /// </summary>
    public static class ObstacleTypeExtensions
    {
        public static MedicineRef GetObstacleRemovalTool(this ObstacleType obstacleType)
        {
            return MyBeautyFactory.SpecialItemsHelper.GetObstacleRemovalTool(obstacleType);
        }
    }
}
