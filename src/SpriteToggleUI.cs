/*
 * This swaps an image between an on sprite and an off sprite according to the state passed to
 * OnToggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteToggleUI : MonoBehaviour
{
    [SerializeField]
    private Sprite offStateSprite;
    [SerializeField]
    private Sprite onStateSprite;

    [SerializeField]
    private Image toggleImage;
    public void OnToggle(bool isON)
    {
        toggleImage.sprite = isON ? onStateSprite : offStateSprite;
    }
}
