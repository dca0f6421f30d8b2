using UnityEngine;

/// <summary>
/// Attribution reporting. There is no attribution SDK here: each event is written to the log with
/// its level, and nothing leaves the machine.
/// </summary>
public class TenjinController
{
    private static TenjinController _instance;

    /// <summary>
    /// Made on first use.
    /// </summary>
    public static TenjinController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TenjinController();
            }
            return _instance;
        }
    }

    public void ReportSendInvite(int level)
    {
        SendEvent("send_invite", level);
    }

    public void ReportAcceptFirend(int level)
    {
        SendEvent("accept_friend", level);
    }

    private void SendEvent(string eventName, int level)
    {
        Debug.Log(string.Format("Attribution event {0} at level {1}", eventName, level));
    }
}
