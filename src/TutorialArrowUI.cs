using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial hand pointing at a UI element. Show puts it over the target (at a position in the
/// target's space, with a scale and angle) and plays the hand animation by its name; it may draw on
/// its own canvas above the UI and switch to the material meant for masked scroll content. Hide
/// turns it off.
/// </summary>
public class TutorialArrowUI : MonoBehaviour
{
    [SerializeField]
    private Animator handAnimator = null;

    [SerializeField]
    private Image handImage = null;

    /// <summary>
    /// Used instead of the image's own material when the hand shows over scroll content.
    /// </summary>
    [SerializeField]
    private Material scrollMaterial = null;

    /// <summary>
    /// Sorting order of the hand's canvas when the caller gives none (-1).
    /// </summary>
    [SerializeField]
    private int defaultSortingOrder = 100;

    private Material defaultMaterial;
    private bool defaultMaterialKnown;

    public void Show(RectTransform target, Vector3 localScale, Vector2 position, float angle,
        TutorialUIController_MBF.HandAnimType handAnimType, bool overrideCanvas, bool changeMaterial, int sortingOrder)
    {
        // The hand stays where it belongs and is put over the target: made a child of the target,
        // it would be destroyed with a list row that is rebuilt.
        if (target != null)
        {
            transform.position = target.TransformPoint(new Vector3(position.x, position.y, 0f));
        }
        else
        {
            transform.localPosition = new Vector3(position.x, position.y, 0f);
        }
        transform.localScale = localScale;
        transform.localEulerAngles = new Vector3(0f, 0f, angle);
        transform.SetAsLastSibling();

        gameObject.SetActive(true);

        SetCanvas(overrideCanvas, sortingOrder);
        SetMaterial(changeMaterial);

        if (handAnimator != null)
        {
            handAnimator.SetTrigger(handAnimType.ToString());
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetCanvas(bool overrideCanvas, int sortingOrder)
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas == null)
        {
            if (!overrideCanvas)
            {
                return;
            }
            canvas = gameObject.AddComponent<Canvas>();
        }

        canvas.overrideSorting = overrideCanvas;
        if (overrideCanvas)
        {
            canvas.sortingOrder = sortingOrder >= 0 ? sortingOrder : defaultSortingOrder;
        }
    }

    private void SetMaterial(bool changeMaterial)
    {
        if (handImage == null)
        {
            return;
        }

        if (!defaultMaterialKnown)
        {
            defaultMaterial = handImage.material;
            defaultMaterialKnown = true;
        }

        handImage.material = changeMaterial && scrollMaterial != null ? scrollMaterial : defaultMaterial;
    }
}
