namespace Hospital
{
    /// <summary>
    /// Info of a machine that is not sold in the shop; it only has a name to show.
    /// </summary>
    public class ProductionMachineInfo : BaseRoomInfo
    {
        public string BuildingName;
    }
}
