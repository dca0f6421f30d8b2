using Hospital;

namespace MyBeautyFactory
{
    /// <summary>
    /// What HospitalCharacterInfo.GetCurrentDiagRoomQueueForPatient answers for a client that
    /// waits in no treatment room's queue, as the older customer card names it.
    /// </summary>
    public static class DiagRoomQueueNumber
    {
        public const DiagRoomType NotInQueue = DiagRoomType.Default;
    }
}
