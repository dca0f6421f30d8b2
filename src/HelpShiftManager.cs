using UnityEngine;

/// <summary>
/// Player support (FAQ and contact). There is no support SDK here: opening the FAQ is written to
/// the log and nothing is shown.
/// </summary>
public class HelpShiftManager
{
    private static HelpShiftManager _instance;

    /// <summary>
    /// Made on first use.
    /// </summary>
    public static HelpShiftManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HelpShiftManager();
            }
            return _instance;
        }
    }

    public void ShowFAQ()
    {
        Debug.Log("Support: FAQ requested; there is no support service here, nothing is opened");
    }
}
