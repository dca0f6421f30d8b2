using System;

namespace Hospital.TreatmentRoomHelpRequest
{
    /// <summary>
    /// Tells who follows the treatment help that the requests of a save changed: read again, a
    /// request added or removed, or a donation made.
    /// </summary>
    [Serializable]
    public class TreatmentHelpNotificationCenter
    {
        public event Action<string> RequestsChanged;

        public void NotifyRequestsChanged(string saveID)
        {
            if (RequestsChanged != null)
            {
                RequestsChanged(saveID);
            }
        }
    }
}
