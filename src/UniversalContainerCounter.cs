/*
 * Shows a resource counter with a label and a type-specific icon. It fades in over 0.35 seconds
 * when shown. Hide updates the label, then fades out after a two-second hold. Show and Hide share
 * the isShown and blockHide flags with the coroutines, which run on the Timing scheduler: Show
 * sets blockHide, and ShowAnimation clears it once the fade-in is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;

public class UniversalContainerCounter : MonoBehaviour
{
    [Serializable]
    public class ContainerData
    {
        [SerializeField] 
        public ContainerType type;
        [SerializeField] 
        public Sprite icon;
    }
    public enum ContainerType
    {
        Default = 1,
    }

    [SerializeField]
    private List<ContainerData> containerInfos;
    [SerializeField] 
    private TextMeshProUGUI barLabel;
    [SerializeField] 
    private CanvasGroup group;
    /// <summary>
    /// Repeated Show calls while this is set do nothing, so an ongoing fade-in is not restarted;
    /// Hide and the end of HideAnimation clear it.
    /// </summary>
    private bool isShown = false;
    [SerializeField] 
    private Image containerIcon;
    /// <summary>
    /// While true, HideAnimation leaves alpha untouched during its fade, but it still sets alpha to
    /// 0 at the end.
    /// </summary>
    private bool blockHide = true;

    private void Start()
    {
        // On iPhone X layouts, the counter is moved down 24.46 units in local space.
        if (ExtendedCanvasScaler.IsIphoneX())
        {
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            rt.localPosition += new Vector3(0f, -24.46f, 0f);
        }
    }

    public void Show(int resourceAmount, ContainerType containerType = ContainerType.Default)
    {
        if (isShown == false)
        {
            isShown = true;
            blockHide = true;
            SetResourceAmount(resourceAmount);
            SetIcon(containerType);
            Timing.KillCoroutine(HideAnimation().GetType());
            Timing.RunCoroutine(ShowAnimation(), 0);
        }
    }

    public void Hide(int resourceAmount)
    {
        SetResourceAmount(resourceAmount);
        isShown = false;
        Timing.KillCoroutine(HideAnimation().GetType());
        Timing.RunCoroutine(HideAnimation(), 0);
    }
    
    private void SetResourceAmount(int resourceAmount)
    {
        barLabel.SetText(resourceAmount.ToString());
    }

    /// <summary>
    /// The first entry with a matching type wins; if none match, the previous sprite stays.
    /// </summary>
    private void SetIcon(ContainerType containerType)
    {
        foreach (var containerData in containerInfos)
        {
            if (containerData.type == containerType)
            {
                containerIcon.sprite = containerData.icon;
                break;
            }
        }
    }

    private IEnumerator<float> ShowAnimation()
    {
        this.transform.SetAsLastSibling();
        float t = 0f;
        float fadeTime = .35f;
        while (t < fadeTime)
        {
            t += Time.deltaTime;
            // Alpha rises linearly, e.g. t = 0.175 gives 0.175 / 0.35 = 0.5.
            group.alpha = t / fadeTime;
            yield return 0f;
        }

        group.alpha = 1f;
        blockHide = false;
    }

    private IEnumerator<float> HideAnimation()
    {
        // Two one-second waits give a two-second hold before the fade starts.
        yield return Timing.WaitForSeconds(1f);
        yield return Timing.WaitForSeconds(1f);
        float t = 0f;
        float fadeTime = .35f;
        while (t < fadeTime)
        {
            t += Time.deltaTime;
            if (blockHide == false)
            {
               // Alpha falls linearly, e.g. t = 0.175 gives 1 - 0.5 = 0.5.
               group.alpha = 1f - t / fadeTime; 
            }
            yield return 0f;
        }

        // Whether or not the fade was blocked, the counter ends fully transparent and is marked
        // hidden.
        isShown = false;
        group.alpha = 0f;
        yield return 0f;
    }
}
