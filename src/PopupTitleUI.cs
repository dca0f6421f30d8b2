/*
 * Sets a popup title and decides whether its info button shows. The one-argument overload hides
 * the button. The overload that takes an action shows the button and binds the action to it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class PopupTitleUI : MonoBehaviour
{
    [SerializeField] private ButtonUI infoButton;
    [SerializeField] private TextMeshProUGUI title;
    
    public void SetTitle(string titleText)
    {
        title.text = titleText;

        SetInfoButtonActive(false);
    }

    public void SetTitle(string titleText, UnityAction infoAction)
    {
        title.text = titleText;
        
        SetInfoButtonActive(true);
        SetInfoButtonAction(infoAction);
    }
    
    private void SetInfoButtonActive(bool setActive)
    {
        // The info button is optional; without it, both overloads only set the title.
        if (infoButton != null)
        {
            infoButton.SetButtonActive(setActive);
        }
    }

    private void SetInfoButtonAction(UnityAction infoAction)
    {
        if (infoButton != null)
        {
            infoButton.SetButton(infoAction);
        }
    }
}
