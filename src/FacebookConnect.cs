using System.Collections;
using JellyTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "connect to Facebook" message popup: either asks the player to connect (connecting reloads the game through
/// the Facebook login), or, for a connected player without the friends permission, asks for that permission.
/// Closing it reports the close click (the out-of-spins funnel moves on) and lets the GUI show the next queued message popup.
/// </summary>
public class FacebookConnect : Popup
{
    public enum ConnectPopupType
    {
        Connect,
        ProvideFriendsPermissions
    }

    public GameObject ConnectContent;
    public GameObject FriendsPermissionContent;
    public Button ConnectButton;
    public Button CloseButton;

    private ConnectPopupType _connectPopupType;

    protected override void Awake()
    {
        base.Awake();

        if (ConnectButton != null)
        {
            ConnectButton.onClick.AddListener(ConnectClicked);
        }

        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(CloseClicked);
        }
    }

    public IEnumerator Show(ConnectPopupType connectPopupType, PopupTrigger trigger)
    {
        _connectPopupType = connectPopupType;

        if (ConnectContent != null)
        {
            ConnectContent.SetActive(connectPopupType == ConnectPopupType.Connect);
        }

        if (FriendsPermissionContent != null)
        {
            FriendsPermissionContent.SetActive(connectPopupType == ConnectPopupType.ProvideFriendsPermissions);
        }

        Debugger.Log("FacebookConnect | show " + connectPopupType + " (" + trigger + ")");
        yield return Show(true, -1f);
    }

    public void ConnectClicked()
    {
        if (!IsOpen)
        {
            return;
        }

        JellyServiceLocator.GameplayEventBus.ReportFacebookConnectClicked();

        if (_connectPopupType == ConnectPopupType.Connect)
        {
            CloseAndShowNext();
            JellySingletonHolder<GameManager, GameManager>.Instance.ConnectToFacebook(AnalyticsManager.ExtraData.FbConnectGeneralButton);
            return;
        }

        JellyServiceLocator.PirateKingsFacebook.AskForFriendsPermission((isGranted, failReason) =>
        {
            AnalyticsManager.LogFbConnectEvent(
                isGranted ? AnalyticsManager.ComplexEventType.FB_Connect_User_Gave_Permissions : AnalyticsManager.ComplexEventType.FB_Connect_Premissions_Canceled,
                AnalyticsManager.ExtraData.FbConnectGeneralButton,
                isGranted ? null : failReason.ToString());
            CloseAndShowNext();
        });
    }

    public void CloseClicked()
    {
        JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();
        CloseAndShowNext();
    }

    protected override bool GotCloseEvent()
    {
        if (!IsOpen)
        {
            return false;
        }

        // the back key closes it as its close button does
        CloseClicked();
        return true;
    }

    private void CloseAndShowNext()
    {
        if (!IsOpen)
        {
            return;
        }

        Close();
        gameObject.SetActive(false);
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowQueuedPopups();
    }
}
