/*
 * A clickable stand in the game world shows a full or empty mailbox model and a badge, and routes
 * clicks to the social screen's mailbox panel or to a locked-feature message. UpdateMailBox picks
 * the click handler and visuals from a MailBoxState. It then calls SetMailboxAvailibility, which
 * swaps in the locked-message handler when the player's level is below the gifts feature minimum.
 * ShowBadge and CloseBadge use _badgeState so each animator trigger fires only when the badge
 * actually changes state. Clicks do nothing in visiting mode.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using MyBeautyFactory;
using UnityEngine.Events;

public class GiftsMailBoxStandObject : Hospital.SuperObject
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject mailboxFull = null;
    [SerializeField]
    private GameObject mailboxEmpty = null;

    [SerializeField]
    private Animator _badgeAnimator;
    [SerializeField]
    private SphereCollider badgeCollider;

    [SerializeField]
    private GameObjectScaleToCamera _scaleToCamera;

    private MBoxClick onClick = null;
    private bool _signIndicatorVisible = false;

    /// <summary>
    /// Starts true so the CloseBadge call in Awake passes its guard, disabling the collider and
    /// firing Close; if it started false, that first close would be skipped.
    /// </summary>
    private bool _badgeState = true;

    void Awake()
    {
        CloseBadge();
    }
    public void SetMailboxAvailibility(bool isProperLevel)
    {
        // Only the locked case assigns onClick; at a sufficient level, the handler chosen by
        // UpdateMailBox is kept.
        if (!isProperLevel)
        {
            onClick = OnFeatureLockedBoxClicked;
        }
    }
    public void UpdateMailBox(GiftsMailBoxStandController.MailBoxState state)
    {
        switch (state)
        {
            case GiftsMailBoxStandController.MailBoxState.Empty:
                {
                    onClick = OnEmptyMailBoxClicked;
                    SetIndicatorVisible(false);
                    SetMailboxSprite(true);
                }
                break;
            case GiftsMailBoxStandController.MailBoxState.Fill:
                {
                    onClick = OnUnlockedMailboxClick;
                    SetIndicatorVisible(true);
                    SetMailboxSprite(false);
                }
                break;
            // MaxFull is handled the same as Fill.
            case GiftsMailBoxStandController.MailBoxState.MaxFull:
                {
                    onClick = OnUnlockedMailboxClick;
                    SetIndicatorVisible(true);
                    SetMailboxSprite(false);
                }
                break;
            default:
                break;
        }

        // Must run after the switch so the lock overrides the handler just assigned; for example,
        // at level 3 with a minimum of 5, Fill first sets OnUnlockedMailboxClick, and this call
        // replaces it with OnFeatureLockedBoxClicked.
        SetMailboxAvailibility(GameState.Get(false).actualLevel >= GiftsAPI.Instance.GiftsFeatureMinLevel);
    }
    public override void OnClick()
    {
        if (visitingMode)
        {
            return;
        }
        // onClick stays null until UpdateMailBox or SetMailboxAvailibility assigns it, so earlier
        // clicks are ignored.
        if (onClick != null)
            onClick();
    }

    public override void IsoDestroy()
    {
    }
    void OnUnlockedMailboxClickAction()
    {
        MailboxInitializer initializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<MailboxInitializer>();
        initializer.InitializeMailbox(true);
        UIManager.onShowPanel(UiPanel.SocialScreen);
    }
    void OnUnlockedMailboxClick()
    {
        // When OpenIfPossible returns true, the action is only handed over as a callback;
        // otherwise it runs immediately.
        if (!LoginToFacebookPopupInitializer.OpenIfPossible(() => { OnUnlockedMailboxClickAction(); }))
        {
            OnUnlockedMailboxClickAction();
        }
    }
    void OnFeatureLockedBoxClicked()
    {
        // The {0} placeholder in the localized text becomes the minimum level.
        string msg = I2.Loc.ScriptLocalization.Get("GIFT_SYSTEM/GIFT_FLOAT_RECEIVE").Replace("{0}", GiftsAPI.Instance.GiftsFeatureMinLevel.ToString());
        MessageController.instance.ShowMessage(msg);
    }
    void OnEmptyMailBoxClickedAction()
    {
        MailboxInitializer initializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<MailboxInitializer>();
        initializer.InitializeMailbox(false);
        UIManager.onShowPanel(UiPanel.SocialScreen);
        MessageController.instance.ShowMessage(59);
    }
    void OnEmptyMailBoxClicked()
    {
        if (!LoginToFacebookPopupInitializer.OpenIfPossible(() => { OnEmptyMailBoxClickedAction(); }))
        {
            OnEmptyMailBoxClickedAction();
        }
    }

    void SetMailboxSprite(bool isEmpty)
    {
        if (mailboxEmpty != null)
        {
            mailboxEmpty.SetActive(isEmpty);
        }
        if (mailboxFull != null)
        {
            mailboxFull.SetActive(!isEmpty);
        }
    }

    public void SetIndicatorVisible(bool setVisible)
    {
        // Checked first, so below the minimum level the badge closes whatever setVisible says, and
        // _signIndicatorVisible keeps its old value.
        if (GameState.Get(false).actualLevel < GiftsAPI.Instance.GiftsFeatureMinLevel)
        {
            CloseBadge();
            return;
        }

        if (!visitingMode)
        {
            _signIndicatorVisible = setVisible;

            if (_signIndicatorVisible)
            {
                ShowBadge();
            }
            else
            {
                CloseBadge();
            }
        }
        else
        {
            CloseBadge();
        }
    }
    void ShowBadge()
    {
        // The guard keeps the Open trigger from firing again while the badge is already shown.
        if (!_badgeState)
        {
            _scaleToCamera.Initialize();
            badgeCollider.enabled = true;
            _badgeAnimator.SetTrigger("Open");
            _badgeState = true;
        }
    }

    void CloseBadge()
    {
        if (_badgeState)
        {
            if (badgeCollider != null)
            {
                badgeCollider.enabled = false;
            }
            if (_badgeAnimator != null)
            {
                _badgeAnimator.SetTrigger("Close");
            }
            _badgeState = false;
        }

    }

    private delegate void MBoxClick();
}
