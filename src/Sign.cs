/*
 * Keeps a serialized sprite renderer and swaps its sprite on request.
 */
using UnityEngine;

public class Sign : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    public void UpdateSign(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }
}
