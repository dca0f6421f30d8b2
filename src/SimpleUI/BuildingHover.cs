namespace SimpleUI
{
    /// <summary>
    /// The hover over a building under construction: its time left and the speed-up for diamonds.
    /// </summary>
    public abstract class BuildingHover : BaseHover
    {
        /// <summary>
        /// The open hover when it is a building hover, else null.
        /// </summary>
        public static BuildingHover GetActive()
        {
            UIController controller = UIController.get;
            return controller != null ? controller.ActiveHover as BuildingHover : null;
        }
    }
}
