/*
 * Settings screen singleton. Start places the bottom buttons, shows the Google Play button and
 * subscribes to localization changes so the Facebook bonus text is reformatted in the new
 * language. Each enable, once GameManager is initialized, switches the Facebook controls between
 * connected and disconnected layouts. Init hides the language controls when that feature is off.
 * Button handlers open support, FAQ, credits, achievements and cycle the language.
 */
using JellyTools;
using JellyTools.Utils;
using UnityEngine;
using UnityEngine.UI;
using HomeScene;
using I2.Loc;

public class SettingsMenu : JellySingleton<SettingsMenu, SettingsMenu>
{
    [SerializeField]
    private GameObject _languageContainer;

    [SerializeField]
    private GameObject _notificationsContainer;

    [SerializeField]
    private GameObject _autoSpinContainer;
    
    public GameObject LoginButton;
    public GameObject LikeButton;
    public GameObject DisconnectButton;
    public GameObject PirateSprite;
    public GameObject ConnectedLabel;
    /// <summary>
    /// Applied in Start on every platform, moving the bottom buttons to x = -178 by default.
    /// </summary>
    public float BottomButtonsAndroidX = -178f;
    public Text FbConnectWinAmount;
    public Text FacebookTitle;
    public Text FacebookText;
    public Text LikeText;
    public Transform BottomButtons;
    public Transform TutorialContainer;
    public exSpriteFont PirateBottleLabel;
    public exSpriteFont PromoText;
    public tk2dSprite GooglePlayService;

    protected void Start()
    {
        BottomButtons.SetPositionX(BottomButtonsAndroidX);
        GooglePlayService.gameObject.SetActive(true);
        // Removed in OnDestroy; otherwise the static event would keep calling into a destroyed
        // menu.
        LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
    }

    void OnLocalizeEvent()
    {
        ClientABVariables clientABVariables = LoginResponseContainer.LoginResponse.Variables;
        // The format string is localized, so the text is rebuilt on each language change; a bonus
        // of 1000 shows as "1,000" with N0.
        FbConnectWinAmount.text = string.Format(PirateKingStrings.Settings.ConnectFBTextFormat, clientABVariables.fb_connect_spin_bonus.ToString("N0"));
    }

    protected void OnEnable()
    {
        // OnEnable can run before the game is initialized, when the login response variables read
        // below may not be ready, so setup is skipped then.
        if(!JellySingletonHolder<GameManager, GameManager>.Instance.IsInit)
        {
            return;
        }

        // Connected: the login button, pirate art and bonus text are hidden, and the like and
        // disconnect controls are shown.
        if(JellyServiceLocator.PirateKingsFacebook.IsLoggedIn)
        {
            LoginButton.gameObject.SetActive(false);
            LikeButton.gameObject.SetActive(true);
            LikeText.gameObject.SetActive(true);
            PirateSprite.gameObject.SetActive(false);
            FacebookText.gameObject.SetActive(false);
            ConnectedLabel.SetActive(true);
            DisconnectButton.gameObject.SetActive(true);
            FbConnectWinAmount.gameObject.SetActive(false);
        }
        else
        {
            LoginButton.gameObject.SetActive(true);
            LikeButton.gameObject.SetActive(false);
            LikeText.gameObject.SetActive(false);
            PirateSprite.gameObject.SetActive(true);
            ConnectedLabel.SetActive(false);
            DisconnectButton.gameObject.SetActive(false);
            ClientABVariables clientABVariables = LoginResponseContainer.LoginResponse.Variables;
            FbConnectWinAmount.text = string.Format(PirateKingStrings.Settings.ConnectFBTextFormat, clientABVariables.fb_connect_spin_bonus.ToString("N0"));

            // The bottle label gets the number without group separators, such as "1000" rather
            // than "1,000".
            PirateBottleLabel.text = clientABVariables.fb_connect_spin_bonus.ToString();
            PirateBottleLabel.Commit();
        }

        SetupWebElements();
    }

    public void ShowExternalSupport()
    {
        ExternalLinkManager.OpenMainSupportPage();
    }

    public void OpenCredits()
    {
        AchievementManager.OnWatchCredits();
        StartCoroutine(JellySingletonHolder<GUIManager, GUIManager>.Instance.CreditsPopup.Show());
    }

    public void OpenSupport()
    {
        ExternalLinkManager.OpenMainSupportPage();
    }

    public void OpenHelp()
    {
        ExternalLinkManager.OpenFAQPage();
    }

    public void GooglePlayClicked()
    {
	    if (!GameCenterManager.IsUserAuthenticated)
	    {  
		    // The flag is set before Initialize starts the sign-in, so the manager can tell that
		    // this login came from the button.
		    GameCenterManager.DidInitiateGooglePlayLogin = true;
		    GameCenterManager.Initialize();
	    }
	    else // user is already authenticated, display achievements page
	    {
		    GameCenterManager.OpenAchievementsPage();
	    }
    }

    public void OnLanguageButton()
    {
        JellyServiceLocator.LanguageManager.SetNextLanguage();
    }

    public override void Init()
    {
        // Hides the language controls when the feature is off; otherwise their scene state is left
        // as is.
        if (!JellyServiceLocator.LanguageManager.IsLanguageFeatureOn)
        {
            DisableLanguageElement();
        }
    }

    private void SetupWebElements()
    {
        FacebookTitle.text = "Facebook";
    }

    private void DisableLanguageElement()
    {
        _languageContainer.SetActive(false);
    }

    protected override void OnDestroy()
    {
        // Unsubscribes the handler added in Start.
        LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
    }
}
