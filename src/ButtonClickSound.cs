using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the button click sound through SoundsController whenever the Button on the same object is clicked.
/// Clearing the button's listeners removes the sound too, so ReassignSound adds it back.
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour
{
    void Awake()
    {
        ReassignSound();
    }

    public void ReassignSound()
    {
        Button button = GetComponent<Button>();
        button.onClick.RemoveListener(PlayClick);
        button.onClick.AddListener(PlayClick);
    }

    void PlayClick()
    {
        if (SoundsController.Instance != null)
        {
            SoundsController.Instance.PlayButtonClick(false);
        }
    }
}
