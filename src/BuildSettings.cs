/*
 * Picks one of two settings assets at startup, the dev asset in a debug build and the release
 * asset otherwise, and copies its four flags into static fields for other code to read.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Asset type holding the four flags; create one through the Build menu entry.
/// </summary>
[CreateAssetMenu(fileName = "New_BuildSetting", menuName = "Build/NewBuildSetting", order = 1)]
public class Scriptable_BuildSettings : ScriptableObject
{
    [SerializeField] public bool isTenjinDev;
    [SerializeField] public bool isAnalyticsDev;
    [SerializeField] public bool isIAPShopDev;
    [SerializeField] public bool areTestObjectsEnabled;
}

public class BuildSettings :  MonoBehaviour
{

    public static BuildSettings instance;
    public Scriptable_BuildSettings settingRel;
    public Scriptable_BuildSettings settingDev;
    private Scriptable_BuildSettings settingUsed;

    //Public Values
    public static bool isTenjinDev;
    public static bool isAnalyticsDev;
    public static bool isIAPShopDev;
    public static bool areTestObjectsEnabled;


    // Start is called before the first frame update
    void Start()
    {
        // The first instance survives scene loads; a later copy destroys its own GameObject.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Debug.isDebugBuild is true in the Editor and in development builds.
        if (Debug.isDebugBuild)
        {
            settingUsed = settingDev;
        }
        else
        {
            settingUsed = settingRel;
        }

        SetValues();
    }

    void SetValues()
    {
        isTenjinDev = settingUsed.isTenjinDev;
        isAnalyticsDev = settingUsed.isAnalyticsDev;
        isIAPShopDev = settingUsed.isIAPShopDev;
        areTestObjectsEnabled = settingUsed.areTestObjectsEnabled;
    }
}
