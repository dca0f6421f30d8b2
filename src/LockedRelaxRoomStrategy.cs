/*
 * Applies a LockedRelaxRoomData to its popup by handing only the exit click action to the popup's
 * exit button.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

public class LockedRelaxRoomStrategy
{
    #region Methods

    public void SetView(LockedRelaxRoomData data, LockedRelaxRoomPopup popup)
    {
        popup.SetExitButtonAction(data.onExitButtonClick);
    }

    #endregion
}
