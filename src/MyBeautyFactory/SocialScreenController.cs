/*
 * Binds SocialScreenData to a SocialScreenUI as a view holder: creation activates the object and
 * passes both to the data's view strategy, and destruction hides it. The other methods give
 * outside code the screen's scroll, player list and category panel. They also control the
 * empty-list and mailbox info elements, fetching the UI each time through GetPopupUI.
 */
using Hospital;
using I2.Loc;
using UnityEngine;
using TMPro;

using UnityEngine.UI;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class SocialScreenController : SmartUI.IItemViewHolder<SocialScreenData, SocialScreenUI> {

	    public override void OnViewCreate() {
		    gameObject.SetActive(true);

		    SetCardData(data);
	    }

	    public override void OnViewDestroy() {
		    gameObject.SetActive(false);
	
	    }

	    /// <summary>
	    /// SetView receives the holder's data field, so data must be assigned before OnViewCreate
	    /// runs.
	    /// </summary>
	    protected virtual void SetCardData(SocialScreenData socialScrenData) {
		    
		    SocialScreenUI ui = GetPopupUI();
		    
		    data.viewStrategy.SetView(data, ui);
	    }

	    /// <summary>
	    /// These three getters log an error and return null when no UI is available, so callers
	    /// must check the result.
	    /// </summary>
	    public TogglableButtonsHorizontalPanelUI GetCategoriesPanel() {
		    SocialScreenUI ui = GetPopupUI();
		    if (ui == null) {
			    Debug.LogError("ui is null");
			    return null;
		    }
		    
		    return ui.GetCategoriesPanel();
        }

	    public RecycledViewMenagerFriendsSimple GetSocialPlayersScroll() {
		    SocialScreenUI ui = GetPopupUI();
		    if (ui == null) {
			    Debug.LogError("ui is null");
			    return null;
		    }

		    return ui.GetPlayersScroll();
	    }


	    public ScrollRect GetScroll() {
		    SocialScreenUI ui = GetPopupUI();
		    if (ui == null) {
			    Debug.LogError("ui is null");
			    return null;
		    }

		    return ui.GetScroll();
	    }

	    /// <summary>
	    /// Takes a localization term, which SocialScreenUI applies through Localize.SetTerm. These
	    /// setters call the UI without a null check.
	    /// </summary>
	    public void SetEmptyListText(string term) {
		    var ui = GetPopupUI();
		    ui.SetEmptyListLabel(term);
	    }    
	    
	    public void SetEmptyListActive(bool setActive) {
		    var ui = GetPopupUI();
		    ui.SetEmptyListLabelActive(setActive);
	    }

	    public void SetEmptyListImg(Sprite icon) {
		    var ui = GetPopupUI();
		    ui.SetEmptyListImg(icon);
	    }	    
	    
	    public void SetEmptyListImgActive(bool setActive) {
		    var ui = GetPopupUI();
		    ui.SetEmptyListImgActive(setActive);
	    }

	    /// <summary>
	    /// Writes to the mailbox info label; it also expects a term.
	    /// </summary>
	    public void SetListInfoText(string term) {
		    var ui = GetPopupUI();
		    ui.SetMailboxInfo(term);
	    }

	    public void SetListInfoActive(bool setActive) {
		    var ui = GetPopupUI();
		    ui.SetMailboxInfoActive(setActive);
	    }


    }
}
