/*
 * Draws an immediate-mode menu box over the left half of the screen, with two buttons loading
 * scenes at build indexes 1 and 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUItest : MonoBehaviour
{
    void OnGUI()
    {
        GUI.Box(new Rect(10, 10, Screen.width/2, Screen.height-20), "Loader Menu");

        if (GUI.Button(new Rect(20, 40, 80, 20), "Level 1")) {
            SceneManager.LoadScene(1);
        }

        if (GUI.Button(new Rect(20, 70, 80, 20), "Level 2")) {
            SceneManager.LoadScene(2);
        }
    }
}
