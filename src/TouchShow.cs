/*
 * Shows an object while the left mouse button is held and moves it to the pointer each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchShow : MonoBehaviour
{

    public RectTransform thing;


    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            thing.gameObject.SetActive(true);
        }
        // On the release frame it is hidden without being moved.
        if (Input.GetMouseButtonUp(0))
        {
            thing.gameObject.SetActive(false);
        }
        else
        {
            thing.position = Input.mousePosition;
        }
    }


}
