using UnityEngine;
using MyBeautyFactory;
using ScriptableObjectArchitecture;

public class UIFitter : MonoBehaviour
{
    [SerializeField]
    private bool debugIsIPhoneX;
    [SerializeField]
    private RectTransform[] objectsToFit;
    [SerializeField]
    private UIMarginReference defaultMargin;
    [SerializeField]
    private UIMarginReference iPhoneXMargin;

    private void Awake()
    {
        FitUI();
    }

    private void FitUI()
    {
        if( IsIPhoneX() )
        {
            IPhoneXFit();
        }
        else
        {
            DefaultFit();
        }
    }

    private void DefaultFit()
    {
        SetMargins(defaultMargin.Value);
    }

    private void IPhoneXFit()
    {
        SetMargins(iPhoneXMargin.Value);
    }

    private void SetMargins(UIMargin margin)
    {
        if (objectsToFit == null) return;

        for (int i = 0; i < objectsToFit.Length; i++)
        {
            objectsToFit[i].offsetMin = new Vector2(margin.leftMargin, margin.bottomMargin);
            objectsToFit[i].offsetMax = new Vector2(-margin.rightMargin, -margin.topMargin);
        }
    }

    private bool IsIPhoneX()
    {
        //iPhone X Support
        #if UNITY_IOS
                return (UnityEngine.iOS.Device.generation == UnityEngine.iOS.DeviceGeneration.iPhoneX) || debugIsIPhoneX;
        #else
           return false;
        #endif
    }
}
