using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gift flying over the UI. Its picture can be hidden while the flight goes on to its end
/// (a popup that closes mid-flight hides the flower it sent).
/// </summary>
public class GiftMoving : MonoBehaviour
{
    public void HideMovingImage()
    {
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            image.enabled = false;
        }
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRenderer.enabled = false;
        }
    }
}
