/*
 * Responds to the Escape key by closing one thing in priority order: an active hover, then an
 * analytics message shown while the UI blocker is on the stack, then the first closable panel on
 * the UI stack, then any active analytics message, and finally the quit popup. If a panel from the
 * blocking list is on the stack, or a tutorial condition forbids closing, the press is consumed
 * and nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;
using MyBeautyFactory;

public class BackButtonController : MonoBehaviour
{
    /// <summary>
    /// Panels skipped during the stack search, so the panel below them is considered instead.
    /// </summary>
    private List<UiPanel> ignoreThisPopups = new List<UiPanel>()
    {
        UiPanel.TutorialHudAvatarPanel,
        UiPanel.TutorialHudAvatarSidePanel
    };

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBackButton();
        }
    }

    void HandleBackButton()
    {
        if (IsHoverActive())
        {
            CloseActiveHover();
            return;
        }

        // This check comes before the blocking-list check because UIBlocker is in that list, which
        // would otherwise stop the message from being closed.
        if (AnalyticsController.instance.deltaController.IsMessageActive() && UIManager.isPanelOnStack(UiPanel.UIBlocker))
        {
            AnalyticsController.instance.deltaController.CloseActiveMessage();
            return;
        }

        foreach (var panel in dontCloseWhenThisPopupsOnStack)
        {
            if (UIManager.isPanelOnStack(panel))
            {
                return;
            }
        }

        var stack = UIManager.getStack();
		
        var topPanel = UiPanel.Default;
        if (stack != null)
		{
			foreach (var panelInStack in stack.ToArray())
			{
				var panelType = panelInStack.panelType;
				// The first panel that is not ignored decides the outcome: it is either closed,
				// or, if its tutorial condition fails, the press ends without anything being
				// closed.
				if (ignoreThisPopups.Contains(panelType)) continue;
				
				if (!TutorialConditions_MBF.IsFulfilled(new ClosePanelOnBackButtonClickTutorialCondition(panelType)))
				{
					return;
				}

				topPanel = panelType;
				break;
			}
		}

        // Default remains when the stack is null or holds only ignored panels.
        if (topPanel != UiPanel.Default)
        {
            UIManager.onClosePanel(topPanel);
            UIInitializer uiInitializer = UIManager.onGetPanelReference(topPanel).GetComponent<UIInitializer>();
			if(uiInitializer!=null)
                uiInitializer.Exit();
            return;
        }

        // deltadna
        if (AnalyticsController.instance.deltaController.IsMessageActive())
        {
            AnalyticsController.instance.deltaController.CloseActiveMessage();
            return;
        }
        
        ShowQuitPopup();
    }

    void DoAdditonalStuffOnPanelClose(UiPanel panel)
    {
        switch (panel)
        {
            case UiPanel.DDNAScreen:
                break;
        }
    }

    bool IsHoverActive()
    {
        return UIController.get.ActiveHover != null;
    }

    void CloseActiveHover()
    {
        UIController.get.CloseActiveHover(false);
    }

	/// <summary>
	/// Any of these panels on the stack consumes the press, which also prevents the quit popup.
	/// </summary>
	private List<UiPanel> dontCloseWhenThisPopupsOnStack = new List<UiPanel>()
	{
		UiPanel.WelcomePopup,
		UiPanel.NotificationsPopup,
		UiPanel.TutorialFocusVignette,
		UiPanel.DialoguePopup,
		UiPanel.DailyRewardPopup,
		UiPanel.LootboxSummaryScreen,
		UiPanel.OpenBoxPopupNew,
		UiPanel.Newspaper,
		UiPanel.Loader,
		UiPanel.LoadingPopup,
		UiPanel.LevelUpScreen,
		UiPanel.UIBlocker,
		UiPanel.HostBar,
		UiPanel.MainCanvas,
		UiPanel.MainUI,
		
		
	};

    void ShowQuitPopup()
    {
        QuitGamePopupInitializer quitInit =
            UIManager.onGetPanelReference(UiPanel.QuitGamePopup).GetComponent<QuitGamePopupInitializer>();
        quitInit.Initialize();
        UIManager.onShowPanel(UiPanel.QuitGamePopup);
    }
}
