/*
 * Runs the Facebook invite popup as a coroutine. Show builds one list item per invitable friend
 * id, or shows the full message when none are left or all were already invited, then waits frame
 * by frame until the popup closes. The invite button sends to all ids at once, and OnInviteSent
 * records in DidInviteAll whether every friend was covered, which later Show calls read. Close is
 * the only way out: it logs, releases any input lock Show took and clears _isOpen, which ends
 * Show's wait.
 */
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using PirateKings.Input;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Facebook "invite your friends" popup: lists the player's invitable Facebook friends, sends them all an invite,
/// and, when every friend was already invited, shows the "invites full" message instead.
/// </summary>
public class InvitePopup : JellySingleton<InvitePopup, InvitePopup>
{
    public GameObject PopupRoot;
    public Transform FriendsListContainer;
    public GameObject FriendsListItemPrefab;
    public GameObject InviteContent;
    public GameObject InviteFullMessage;
    public Button InviteButton;
    public Button CloseButton;

    private readonly List<GameObject> _friendsListItems = new List<GameObject>();
    private AnalyticsManager.ExtraData _openingButton;
    private PopupTrigger _popupTrigger;
    /// <summary>
    /// Set only when Show was asked to disable input; Close releases it and sets it back to null.
    /// </summary>
    private InputLockObject _inputLock;
    private bool _isOpen;

    /// <summary>
    /// Once one send covers every invitable friend this stays true for the life of the instance, so
    /// later Show calls go straight to the full message.
    /// </summary>
    public bool DidInviteAll { get; private set; }

    public bool IsOpen
    {
        get { return _isOpen; }
    }

    public override void Init()
    {
        if (InviteButton != null)
        {
            InviteButton.onClick.AddListener(InviteClicked);
        }

        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(CloseClicked);
        }
    }

    public IEnumerator Show(AnalyticsManager.ExtraData openingButton, bool disableInput, PopupTrigger popupTrigger)
    {
        // A second Show while the popup is open ends at once, without waiting for it to close.
        if (_isOpen)
        {
            yield break;
        }

        _openingButton = openingButton;
        _popupTrigger = popupTrigger;
        _isOpen = true;

        if (disableInput)
        {
            _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "show invite popup"));
        }

        var facebook = JellyServiceLocator.PirateKingsFacebook;
        bool hasFriendsToInvite = !DidInviteAll && facebook.InvitableFriendsAmount > 0;

        ClearFriendsListItems();
        if (hasFriendsToInvite)
        {
            FillFriendsList(facebook.InvitableFriendIds);
        }

        if (InviteContent != null)
        {
            InviteContent.SetActive(hasFriendsToInvite);
        }

        if (InviteFullMessage != null)
        {
            InviteFullMessage.SetActive(!hasFriendsToInvite);
        }

        SetVisible(true);
        AnalyticsManager.LogInviteFbAction(AnalyticsManager.ComplexEventType.Invite_Show_FB_Popup, facebook.InvitableFriendsAmount, openingButton);

        if (!hasFriendsToInvite)
        {
            JellyServiceLocator.GameplayEventBus.ReportFacebookInviteFullPopupShown();
        }

        // A caller can yield on Show until Close clears _isOpen, whether from the close button or
        // a successful send.
        while (_isOpen)
        {
            yield return null;
        }
    }

    public void InviteClicked()
    {
        string[] friendIds = JellyServiceLocator.PirateKingsFacebook.InvitableFriendIds;
        // With no ids to send to, the popup simply closes instead of calling the Facebook send.
        if (friendIds == null || friendIds.Length == 0)
        {
            CloseClicked();
            return;
        }

        JellyServiceLocator.PirateKingsFacebook.SendInviteToFriends(friendIds, OnInviteSent);
    }

    public void CloseClicked()
    {
        JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();
        Close();
    }

    public void ClearFriendsListItems()
    {
        foreach (GameObject item in _friendsListItems)
        {
            // Unity reports destroyed objects as null, so items that are already gone are skipped.
            if (item != null)
            {
                Destroy(item);
            }
        }

        _friendsListItems.Clear();
    }

    private void OnInviteSent(bool success, string error, string[] invitedIds, string requestId)
    {
        // A failed or canceled send leaves the popup open and DidInviteAll unchanged, so the
        // player can retry or close.
        if (!success)
        {
            Debugger.Log("InvitePopup: invite failed: " + error, Debugger.LogLevelType.Warn);
            AnalyticsManager.LogInviteFbAction(AnalyticsManager.ComplexEventType.Invite_FB_Invites_Canceled, 0, _openingButton);
            return;
        }

        int invitedCount = invitedIds != null ? invitedIds.Length : 0;
        AnalyticsManager.LogInviteFbAction(AnalyticsManager.ComplexEventType.Invite_FB_Invites_Sent, invitedCount, _openingButton);
        // For example, 5 invited of 5 invitable sets this to true, while 3 of 5 leaves it false.
        DidInviteAll = invitedCount >= JellyServiceLocator.PirateKingsFacebook.InvitableFriendsAmount;
        Close();
    }

    private void Close()
    {
        // Guards against a second Close, such as a close click after a send has already closed the
        // popup, so the closed event is logged only once.
        if (!_isOpen)
        {
            return;
        }

        AnalyticsManager.LogInvitePopupClosed(DidInviteAll, _openingButton, _popupTrigger);

        if (_inputLock != null)
        {
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
            _inputLock = null;
        }

        SetVisible(false);
        _isOpen = false;
    }

    private void FillFriendsList(string[] friendIds)
    {
        if (FriendsListItemPrefab == null || friendIds == null)
        {
            return;
        }

        foreach (string friendId in friendIds)
        {
            var item = (GameObject)Instantiate(FriendsListItemPrefab);
            item.name = friendId;
            // Passing false keeps the prefab's local position, rotation and scale under the
            // container rather than its world placement.
            item.transform.SetParent(FriendsListContainer, false);
            item.SetActive(true);
            _friendsListItems.Add(item);
        }
    }

    private void SetVisible(bool isVisible)
    {
        if (PopupRoot != null)
        {
            PopupRoot.SetActive(isVisible);
        }
    }
}
