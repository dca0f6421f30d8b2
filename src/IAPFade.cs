using UnityEngine;

/// <summary>
/// The dimmed layer over the game while the store handles a purchase.
/// </summary>
public class IAPFade : MonoBehaviour
{
    [SerializeField]
    private GameObject fade;

    public void Show()
    {
        if (fade != null)
        {
            fade.SetActive(true);
        }
    }

    public void Hide()
    {
        if (fade != null)
        {
            fade.SetActive(false);
        }
    }
}
