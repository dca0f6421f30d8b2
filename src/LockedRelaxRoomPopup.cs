/*
 * Popup for a locked relax room whose only behaviour is an exit button, with the button's click
 * action supplied from outside.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LockedRelaxRoomPopup : MonoBehaviour
{
    #region Fields

    [SerializeField]
    ButtonUI2 exitButton = default;

    #endregion

    #region Methods

    public void SetExitButtonAction(UnityAction action)
    {
        exitButton.SetOnClickAction(action);
    }

    #endregion
}
