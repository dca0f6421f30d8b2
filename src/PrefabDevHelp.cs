/*
 * On TurnOffRaycasts, clears raycastTarget on every active Image under the assigned parent, the
 * parent included, so they stop catching pointer events.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefabDevHelp : MonoBehaviour
{
    [SerializeField] private Transform parent;
    private Image[] images;

    public void TurnOffRaycasts()
    {
        images = parent.GetComponentsInChildren<Image>();

        for (int i = 0; i < images.Length; i++)
        {
            images[i].raycastTarget = false;
        }
    }
}
