/*
 * Moves this object last among its siblings when toggled on, and first when toggled off.
 */
using UnityEngine;


public class BookmarkHierarchySetter : MonoBehaviour
{
    public void OnToggle(bool isOn)
    {
        if (isOn)
        {
            transform.SetAsLastSibling();
        }
        else
        {
            transform.SetAsFirstSibling();
        }
    }
}
