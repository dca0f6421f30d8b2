/*
 * Shows the relax room panel, then gives the controller a data object whose strategy draws the
 * view and whose exit callback closes that same panel.
 */
using UnityEngine;

public class LockedRelaxRoomInitializer : MonoBehaviour
{
	[SerializeField] private LockedRelaxRoomController popupController;

	public void Open()
	{
		UIManager.onShowPanel(UiPanel.LockedRelaxRoom);
		Initialize();
	}

	public void Initialize()
	{
        var lockedFeaturePopupData = new LockedRelaxRoomData
        {
        	viewStrategy = new LockedRelaxRoomStrategy(),
        	onExitButtonClick = () => Exit()
        };

        popupController.Initialize(lockedFeaturePopupData);
    }

	private void Exit()
	{
		UIManager.onClosePanel(UiPanel.LockedRelaxRoom);
	}
}
