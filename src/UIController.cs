using System.Collections.Generic;
using MyBeautyFactory;
using SimpleUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene-wide access point to the world hovers and tools: the hover prefabs, the hover open over
/// the map, the draggable tool in use, the storage counter and the main canvas. Also formats times
/// for the UI and opens the critical-problem alert.
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; with more than one instance, the last one to wake wins.
    /// </summary>
    public static UIController get;

    public static UIController Get
    {
        get { return get; }
    }

    [Header("Hovers")]
    public GameObject buildingHoverPrefab;
    public GameObject diagnosticHoverPrefab;
    public GameObject expandBuildingHoverPrefab;
    public GameObject floraProductionHoverPrefabNew;
    public GameObject removeObstacleHover;
    public GameObject rotatableToUnlockHover;
    public GameObject unlockFeatureHoverPrefab;

    [Header("UI")]
    public Canvas canvas;
    public StorageCounter storageCounter;
    public Button gameEventButton;

    /// <summary>
    /// Holds the highlight objects put over the UI; DestroyAllHighlights empties it.
    /// </summary>
    [SerializeField]
    private Transform highlightsParent;

    /// <summary>
    /// Popup art instantiated from Resources, by resource path, so each is made only once.
    /// </summary>
    public Dictionary<string, GameObject> PoPUpArtsFromResources = new Dictionary<string, GameObject>();

    /// <summary>
    /// The draggable tool (miniature) the player holds, or null.
    /// </summary>
    public GameObject ActiveTool { get; set; }

    /// <summary>
    /// The hover open over the map, or null. A hover sets itself here when it opens and clears it
    /// when it closes.
    /// </summary>
    public BaseHover ActiveHover { get; internal set; }

    void Awake()
    {
        get = this;
    }

    void OnDestroy()
    {
        if (get == this)
        {
            get = null;
        }
    }

    public void CloseActiveHover(bool playSound)
    {
        BaseHover hover = ActiveHover;
        if (hover == null)
        {
            ActiveHover = null;
            return;
        }

        hover.Close();
        if (ActiveHover == hover)
        {
            ActiveHover = null;
        }

        if (playSound && SoundsController.Instance != null)
        {
            SoundsController.Instance.PlayButtonClick2();
        }
    }

    public void DestroyAllHighlights()
    {
        if (highlightsParent == null)
        {
            return;
        }

        // Destroy happens at the end of the frame, so the child count holds during the loop.
        for (int i = 0; i < highlightsParent.childCount; i++)
        {
            Destroy(highlightsParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Seconds come as int or long (timestamps differences); both are formatted by TimeHelper.
    /// </summary>
    public static string GetFormattedTime(long seconds)
    {
        return TimeHelper.GetFormattedTime(ClampToInt(seconds));
    }

    public static string GetFormattedShortTime(long seconds)
    {
        return TimeHelper.GetFormattedShortTime(ClampToInt(seconds));
    }

    private static int ClampToInt(long seconds)
    {
        if (seconds > int.MaxValue)
        {
            return int.MaxValue;
        }
        if (seconds < int.MinValue)
        {
            return int.MinValue;
        }
        return (int)seconds;
    }

    /// <summary>
    /// Opens the critical local error alert; the message itself goes to the log. Its OK and its X
    /// close it and run onOk (the game loaded again after a refused save).
    /// </summary>
    public static void ShowCriticalProblemPopup(string message, UnityAction onOk = null)
    {
        Debug.LogError("Critical problem: " + message);

        GameObject panel = UIManager.onGetPanelReference(UiPanel.AlertPopup);
        AlertPopupInitializer alert = panel == null ? null : panel.GetComponent<AlertPopupInitializer>();
        if (alert == null)
        {
            Debug.LogError("Critical problem popup is not in the scene");
            return;
        }

        UnityAction ok = () =>
        {
            alert.Exit();
            if (onOk != null)
            {
                onOk();
            }
        };
        alert.Initlialize(AlertType.CRITICAL_LOCAL, ok, ok);
    }
}
