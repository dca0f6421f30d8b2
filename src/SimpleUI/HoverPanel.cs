/*
 * Panel that sizes added UI elements through LayoutElement and can clear all of its children.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SimpleUI
{
    public class HoverPanel : MonoBehaviour
    {
        public void AddElement(GameObject element, int width, int height)
        {
            element.AddComponent<LayoutElement>();
            element.GetComponent<LayoutElement>().preferredWidth = width;
            element.GetComponent<LayoutElement>().preferredHeight = height;

            // Reparenting keeps world scale by default, so the local scale is reset to one
            // afterwards.
            element.transform.SetParent(transform);
            element.transform.localScale = Vector3.one;
        }

        public void RemoveAllElements()
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while
            // looping.
            for (int i = 0; i < transform.childCount; i++)
                Destroy(transform.GetChild(i).gameObject);
        }
    }
}
