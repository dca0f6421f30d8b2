/*
 * Unity component that swaps the sprites shown by its assigned front and back box renderers.
 */
using UnityEngine;

public class DiagnosticSpriteSetter : MonoBehaviour
{
    public SpriteRenderer boxBackSprite;
    public SpriteRenderer boxFrontSprite;

    public void SetBoxFrontSprite(Sprite sprite)
    {
        boxFrontSprite.sprite = sprite;
    }

    public void SetBoxBackSprite(Sprite sprite)
    {
        boxBackSprite.sprite = sprite;
    }
}
