using System.Collections;
using JellyTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen over the preloader: on a first run (no saved login) it shows the login choice -
/// Facebook or play as a guest - and starts the preloader's login with it. Once the game is loading it stays
/// over the scene change until the game is ready (Show), then it goes away.
/// </summary>
public class GameMidLoad : MonoBehaviour
{
    #region Exposed in Editor
    [SerializeField]
    private Preloader _preloader = null;

    [SerializeField]
    private GameObject _loginControlButtons = null;

    [SerializeField]
    private Button _facebookButton = null;

    [SerializeField]
    private Button _playAsGuestButton = null;
    #endregion

    private static GameMidLoad _current;

    /// <summary>
    /// True when the player chose the Facebook login on the first-run login screen.
    /// </summary>
    public static bool DidConnectToFacebook { get; private set; }

    #region Lifecycle

    private void Awake()
    {
        // a relogin loads the preloader again: the screen kept from the previous load gives way to the new one
        if (_current != null && _current != this)
        {
            Destroy(_current.gameObject);
        }
        _current = this;

        if (_preloader == null)
        {
            _preloader = FindObjectOfType<Preloader>();
        }

        if (_facebookButton != null)
        {
            _facebookButton.onClick.AddListener(ClickedFB);
        }

        if (_playAsGuestButton != null)
        {
            _playAsGuestButton.onClick.AddListener(ClickedPlayAsGuest);
        }

        SetLoginButtonsVisibility(false);
    }

    private void Start()
    {
        StartCoroutine(ShowLoginControlButtonsOnFirstRun());
    }

    private void OnDestroy()
    {
        if (_current == this)
        {
            _current = null;
        }
    }

    #endregion

    /// <summary>
    /// A player who never logged in on this device gets the login choice once the prelogin data is in.
    /// Returning players are logged in by the preloader.
    /// </summary>
    private IEnumerator ShowLoginControlButtonsOnFirstRun()
    {
        while (JellyServiceLocator.PreloginManager == null || JellyServiceLocator.PreloginManager.Data == null)
        {
            yield return null;
        }

        if (!SaveManager.IsConnectedRegular && !SaveManager.IsConnectedToFacebook && !SaveManager.IsConnectedToGameCenter)
        {
            ShowLoginControlButtons();
        }
        else
        {
            KeepOverSceneChange();
        }
    }

    public void ShowLoginControlButtons()
    {
        Debugger.Log("GameMidLoad: showing the login buttons");
        SetLoginButtonsVisibility(true);

        if (_preloader != null)
        {
            _preloader.SetLoadingBarVisibility(false);
        }
    }

    /// <summary>
    /// Login with Facebook (also the retry of a failed Facebook login).
    /// </summary>
    public void ClickedFB()
    {
        Debugger.Log("GameMidLoad: Facebook login chosen");
        SetLoginButtonsVisibility(false);

        DidConnectToFacebook = true;
        SaveManager.IsConnectedToFacebook = true;
        SaveManager.HasFBError = false;
        SaveManager.SaveFacebookLoginState();

        KeepOverSceneChange();
        _preloader.StartGame();
    }

    /// <summary>
    /// Play without Facebook: a regular login (the server makes a new player for this device).
    /// </summary>
    public void ClickedPlayAsGuest()
    {
        Debugger.Log("GameMidLoad: regular login chosen");
        SetLoginButtonsVisibility(false);

        DidConnectToFacebook = false;
        SaveManager.IsConnectedToFacebook = false;
        SaveManager.SaveFacebookLoginState();
        SaveManager.IsConnectedRegular = true;

        KeepOverSceneChange();
        _preloader.StartGame();
    }

    /// <summary>
    /// The game is ready: the loading screen gives way to it.
    /// </summary>
    public void Show()
    {
        Debugger.Log("GameMidLoad: game ready, removing the loading screen");
        SetLoginButtonsVisibility(false);
        Destroy(gameObject);
    }

    private void KeepOverSceneChange()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void SetLoginButtonsVisibility(bool isVisible)
    {
        if (_loginControlButtons != null)
        {
            _loginControlButtons.SetActive(isVisible);
        }
    }
}
