/*
 * Builds the mailbox list of the social screen and keeps it current. InitializeMailbox subscribes
 * RefreshView to the gift and friend change events, draws the list, and can ask the server for
 * fresh data. The events then redraw the list when that data arrives. Every redraw rebuilds the
 * screen settings and the row models from GiftsAPI, GiftsReceiveController and the in-game friends
 * provider, with the mentor gift first, then gifts, then invitations. Exit, BackToFriends, Visit
 * and OnDisable all drop the event subscriptions, so a hidden mailbox never redraws.
 */
using System;
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using MireTra;
using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// The mailbox tab of the social screen: the mentor's gift, friends' gifts (each opened into its
/// reward; a friend's gift is answered with a thank-you gift) and the invitations other players
/// sent (accepted or rejected here). The bottom button goes back to the friends tab.
/// </summary>
public class MailboxInitializer : UIInitializer
{
    private const string EMPTY_MAILBOX = "SOCIAL_EMPTY_MAILBOX";
    private const string OPEN_GIFT = "GIFT_SYSTEM/OPEN_GIFT";
    private const string OPEN_ALL_GIFTS = "GIFT_SYSTEM/OPEN_ALL_GIFTS";
    private const string ACCEPT_INVITATION = "SOCIAL_REQUEST_CONFIRM_BUTTON_A";
    private const string REQUEST_ACCEPTED = "SOCIAL_REQUEST_ACCEPTED";
    private const string REQUEST_DENIED = "SOCIAL_REQUEST_DENIED";
    private const string GIFT_FROM_LVL = "GIFT_SYSTEM/GIFT_FLOAT_RECEIVE";

    [SerializeField] private SocialScreenController SocialScreen;

    /// <summary>
    /// Taken from the ReferenceHolder on each InitializeMailbox; every other method expects it to
    /// be set.
    /// </summary>
    private InGameFriendsProvider igfController;
    /// <summary>
    /// Reused for every redraw; cleared before the rows are built again.
    /// </summary>
    private readonly List<SocialPlayerPanelData> models = new List<SocialPlayerPanelData>();
    /// <summary>
    /// The mentor name once read; null means not read yet.
    /// </summary>
    private string wiseName;

    /// <summary>
    /// Shows the mailbox; downloadMail reads the gifts and invitations from the server again
    /// (the list is rebuilt when they arrive).
    /// </summary>
    public void InitializeMailbox(bool downloadMail)
    {
        igfController = ReferenceHolder.Get().inGameFriendsProvider;
        // Unsubscribing first keeps repeated calls from adding RefreshView twice; removing a
        // handler that was never added does nothing.
        DisconnectFromEvents();
        GiftsAPI.OnGiftsUpdate += RefreshView;
        InGameFriendsProvider.OnInGameFriendsChange += RefreshView;

        // The list is drawn from the data already held before the screen opens; the downloads
        // below redraw it later through the events.
        RefreshView();
        Open();

        if (downloadMail)
        {
            GiftsAPI.Instance.RefreshGifts(null, ex => Debug.LogWarning("Mailbox gifts not read: " + (ex != null ? ex.Message : "unknown error")));
            igfController.RefreshFriends();
        }
    }

    public override void Exit()
    {
        DisconnectFromEvents();
        UIManager.onClosePanel(UiPanel.SocialScreen);
    }

    private void OnDisable()
    {
        DisconnectFromEvents();
    }

    private void DisconnectFromEvents()
    {
        GiftsAPI.OnGiftsUpdate -= RefreshView;
        InGameFriendsProvider.OnInGameFriendsChange -= RefreshView;
    }

    private void RefreshView()
    {
        SetScreenData();
        SetList();
    }

    private void SetScreenData()
    {
        // The open-all button is created only when gifts are unlocked and at least one is waiting;
        // otherwise its data is left null.
        bool canOpenGifts = GiftsAPI.Instance.IsFeatureUnlocked() && GiftsAPI.Instance.GetGifts().Count > 0;
        SocialScreenData data = new SocialScreenData()
        {
            viewStrategy = new GiftsSocialScreenViewStrategy(),
            closeButtonAction = Exit,
            bottomButtonAction = BackToFriends,
            connectFbButtonAction = () => { AccountManager.Instance.ConnectToFacebook(false, SocialEntryPoint.FriendsDrawer); },
            openGiftsButtonData = canOpenGifts ? new ButtonUI2Data()
            {
                buttonText = ScriptLocalization.Get(OPEN_ALL_GIFTS),
                onClick = OpenAllGifts
            } : null
        };
        SocialScreen.Initialize(data);
        SocialScreen.GetCategoriesPanel().SetButtonsPanelActive(false);

        // Below the gifts level the info line tells from which level gifts come.
        bool locked = !GiftsAPI.Instance.IsFeatureUnlocked();
        if (locked)
        {
            // The level is put in place of "{0}"; a minimum level of 8 shows 8 in the text.
            SocialScreen.SetListInfoText(ScriptLocalization.Get(GIFT_FROM_LVL).Replace("{0}", GiftsAPI.Instance.GiftsFeatureMinLevel.ToString()));
        }
        SocialScreen.SetListInfoActive(locked);
    }

    private void SetList()
    {
        // The horizontal scroll position is saved before the rows are cleared and restored at the
        // end, so a redraw after opening a gift does not jump back to the start.
        float scrollValue = SocialScreen.GetScroll().horizontalNormalizedPosition;
        SocialScreen.GetSocialPlayersScroll().ClearScroll();
        models.Clear();

        // Order of rows: the mentor gift, then friends' gifts when unlocked, then invitations.
        if (GiftsReceiveController.Instance.ShouldAddGiftFromWise())
        {
            models.Add(CreateWiseGiftModel());
        }
        if (GiftsAPI.Instance.IsFeatureUnlocked())
        {
            foreach (Giver giver in GiftsAPI.Instance.GetGifts())
            {
                models.Add(CreateGiftModel(giver));
            }
        }
        foreach (IFollower person in igfController.GetPendingInvitationsSendByOthers())
        {
            // Invitations whose sender has no save loaded get no row.
            if (person.GetSave() != null)
            {
                models.Add(CreateInvitationModel(person));
            }
        }

        SocialScreen.GetSocialPlayersScroll().SetData(models);
        // Emptiness is read from the scroll's view after SetData, not from models.
        bool empty = SocialScreen.GetSocialPlayersScroll().GetViewSize() == 0;
        SocialScreen.SetEmptyListText(EMPTY_MAILBOX);
        SocialScreen.SetEmptyListActive(empty);
        SocialScreen.SetEmptyListImgActive(empty);
        SocialScreen.GetScroll().horizontalNormalizedPosition = scrollValue;
    }

    private SocialPlayerPanelData CreateWiseGiftModel()
    {
        return new SocialPlayerPanelData()
        {
            viewStrategy = new InboxButtonSocialMentorPanelViewStrategy(),
            buttonSoundType = SocialPlayerPanelButtonUI.ButtonSoundType.claimGift,
            buttonText = ScriptLocalization.Get(OPEN_GIFT),
            avatarData = AvatarDataProvider.GetMarthaData(),
            playerName = GetWiseName(),
            onButtonClick = () =>
            {
                // The mentor gift is collected and the list redrawn at once, without waiting for
                // an event.
                GiftsReceiveController.Instance.CollectGiftFromWise();
                RefreshView();
            }
        };
    }

    /// <summary>
    /// The name of the mentor's spa, read once from its save.
    /// </summary>
    private string GetWiseName()
    {
        if (wiseName == null)
        {
            Save wise = SaveLoadController.Get().LoadGameFromResource("wise");
            // A missing save or name is cached as well, so the mentor save is loaded at most once
            // per initializer.
            wiseName = wise != null && !string.IsNullOrEmpty(wise.HospitalName) ? wise.HospitalName : string.Empty;
        }
        return wiseName;
    }

    private SocialPlayerPanelData CreateGiftModel(Giver giver)
    {
        // The sender may be no in-game friend; the row then shows the default avatar and the raw
        // save id as the name.
        IFollower sender = igfController.GetFriendById(giver.GetSaveID());
        SocialPlayerPanelData data = new SocialPlayerPanelData()
        {
            viewStrategy = new InboxButtonSocialPlayerPanelViewStrategy(),
            buttonSoundType = SocialPlayerPanelButtonUI.ButtonSoundType.claimGift,
            buttonText = ScriptLocalization.Get(OPEN_GIFT),
            avatarData = sender != null ? AvatarDataProvider.GetAvatarData(sender) : AvatarDataProvider.GetDefaultAvatarData(null),
            playerName = sender != null && sender.Name != null ? sender.Name : giver.GetSaveID(),
            onButtonClick = () => { OpenGift(giver); }
        };
        // The save id is set on the avatar data after it is built, in both the friend and default
        // cases, so the avatar knows whom to visit.
        data.avatarData.saveID = giver.GetSaveID();
        data.onAvatarClick = () => { Visit(giver.GetSaveID()); };
        return data;
    }

    private SocialPlayerPanelData CreateInvitationModel(IFollower person)
    {
        SocialPlayerPanelData data = new SocialPlayerPanelData()
        {
            viewStrategy = new InboxButtonSocialPlayerPanelViewStrategy(),
            buttonSoundType = SocialPlayerPanelButtonUI.ButtonSoundType.invite,
            buttonText = ScriptLocalization.Get(ACCEPT_INVITATION),
            avatarData = AvatarDataProvider.GetAvatarData(person),
            playerName = person.Name,
            onButtonClick = () =>
            {
                // Accept and discard only show a message or log the failure; the row itself is not
                // removed here.
                igfController.AcceptInvite(person, () => { MessageController.instance.ShowMessage(ScriptLocalization.Get(REQUEST_ACCEPTED)); }, LogFailure);
            },
            onDiscardClick = () =>
            {
                igfController.RevokeInviteSentByMe(person, () => { MessageController.instance.ShowMessage(ScriptLocalization.Get(REQUEST_DENIED)); }, LogFailure);
            }
        };
        data.avatarData.saveID = person.SaveID;
        data.onAvatarClick = () => { Visit(person.SaveID); };
        return data;
    }

    /// <summary>
    /// Opens a friend's gift; a gift that was not itself a thanks is answered with a thank-you gift.
    /// </summary>
    private void OpenGift(Giver giver)
    {
        GiftsAPI.Instance.CollectGift(giver, () =>
        {
            // Answering only gifts that were not thanks keeps two players from sending thank-you
            // gifts back and forth forever.
            if (!giver.IsThankYouGift())
            {
                GiftsAPI.Instance.SendGift(giver.GetSaveID(), null, LogFailure, true);
            }
        }, LogFailure);
    }

    private void OpenAllGifts()
    {
        // Runs over a copy, so the loop does not depend on the gifts list staying the same while
        // gifts are collected.
        foreach (Giver giver in new List<Giver>(GiftsAPI.Instance.GetGifts()))
        {
            OpenGift(giver);
        }
    }

    private void BackToFriends()
    {
        // Unsubscribes before the friends tab takes over the same screen, so gift events no longer
        // redraw the mailbox.
        DisconnectFromEvents();
        SocialInitializer socialInitializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();
        socialInitializer.InitializeSocial();
    }

    private void Visit(string saveID)
    {
        // The mailbox is closed and unsubscribed before the visit starts.
        Exit();
        VisitingController.Instance.Visit(saveID, false);
    }

    private static void LogFailure(Exception ex)
    {
        Debug.LogError("Mailbox failure: " + (ex != null ? ex.Message : "unknown error"));
    }
}
