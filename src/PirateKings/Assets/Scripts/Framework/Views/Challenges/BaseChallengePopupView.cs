/*
 * Drives a challenge popup's visuals: header and score icon sprites, score text, a countdown
 * label, and an animated "Calculating results" label once the challenge ends. Opening and closing
 * fire Animator triggers and play matching sound effects. An AnimatorEventTriggersController built
 * in Awake watches for the exit of the open and close states. The base popup is told of a close
 * only when the close state exits, that is after the close animation and not when it starts. A
 * bottom button click plays a click sound and raises RedirectButtonClicked.
 */
using System.Collections;
using Experiments.PirateKings.Animation;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Challenges
{
  public class BaseChallengePopupView : BasePopupView
  {


    [SerializeField]
    [Header("Popup UI")]
    protected Image TopBar;

    [SerializeField]
    protected Image BottomBar;

    [SerializeField]
    [Header("Player Balance Content")]
    protected Image PlayerScoreIcon;

    [SerializeField]
    protected TextMeshProUGUI PlayerScoreText;

    [SerializeField]
    [Header("Timer")]
    protected GameObject RemainingTimePanel;

    [SerializeField]
    protected TextMeshProUGUI RemainingTimeText;

    [SerializeField]
    protected TextMeshProUGUI CalculatingResultsText;

    [SerializeField]
    [Header("Misc")]
    private Animator _popupAnimator;

    protected Sprite DefaultPointsIconSprite;
    protected Sprite PointsIconSprite;

    /// <summary>
    /// Keeps the enumerator that was started, so StopCalculatingResultsAnimation can stop that
    /// exact coroutine.
    /// </summary>
    private IEnumerator _animateCalculatingResultsCoroutine;
    private AnimatorEventTriggersController _animatorEventController;

    private const float CALCULATING_RESULTS_ANIMATION_INTERVAL = 0.5f;
    private const string OPEN_POPUP_TRIGGER_NAME = "OpenPopup";
    private const string CLOSE_POPUP_TRIGGER_NAME = "ClosePopup";

    public event System.Action RedirectButtonClicked;

    private const string CALCULATING_RESULTS_LABEL = "Calculating results";
    private const string OPEN_POPUP_STATE_BEHAVIOUR_NAME = "ChallengePopupOpen";
    private const string CLOSE_POPUP_STATE_BEHAVIOUR_NAME = "ChallengePopupClose";

    protected override void Awake()
    {
      base.Awake();

      // Maps the Animator state behaviour names to exit callbacks. Leaving the close state ends in
      // ReportCloseClicked, so the popup reports closing only after its close animation finishes.
      AnimatorEventTriggerData[] animatorStateBehaviours =
      {
        new AnimatorEventTriggerData(
          OPEN_POPUP_STATE_BEHAVIOUR_NAME, null, OnOpenAnimationExit),
        new AnimatorEventTriggerData(
          CLOSE_POPUP_STATE_BEHAVIOUR_NAME, null, OnCloseAnimationExit)
      };

      _animatorEventController = new AnimatorEventTriggersController(_popupAnimator, animatorStateBehaviours);
    }

    protected override void OnDestroy()
    {
      // Releases the trigger controller created in Awake before the base teardown runs.
      _animatorEventController?.Dispose();

      base.OnDestroy();
    }

    /// <summary>
    /// A null argument changes nothing, and each sprite is replaced only when the new data supplies
    /// it, so partial data keeps the earlier sprites. The score icon is always reassigned from
    /// PointsIconSprite, which still holds its previous value, possibly null, when no highlighted
    /// sprite was given.
    /// </summary>
    public virtual void UpdateAssets(ChallengeVisualData visualData)
    {
      if (visualData == null)
      {
        return;
      }

      if (visualData.PopupHeaderSprite != null)
      {
        TopBar.sprite = visualData.PopupHeaderSprite;
      }

      if (visualData.PopupPointsNotHighlightedSprite != null)
      {
        DefaultPointsIconSprite = visualData.PopupPointsNotHighlightedSprite;
      }

      if (visualData.PopupPointsHighlightedSprite != null)
      {
        PointsIconSprite = visualData.PopupPointsHighlightedSprite;
      }

      PlayerScoreIcon.sprite = PointsIconSprite;
    }

    public virtual void SetScore(long playerScore)
    {
      PlayerScoreText.text = playerScore.ToString();
    }

    public void UpdateRemainingTime(double remainingSeconds)
    {
      // The cast truncates toward zero, so 59.9 seconds is formatted as 59.
      var formattedRemainingTimeText = TimersTimeDefaultFormatHelper.GetFormatedTime((int)remainingSeconds, 24);
      RemainingTimeText.text = formattedRemainingTimeText;
    }

    public void SetChallengeEnd()
    {
      // Hides the countdown panel before the looping results label appears in its place.
      RemainingTimePanel.SetActive(false);

      StartCalculatingResultsAnimation();
    }

    public void PlayOpenAnimation()
    {
      _popupAnimator.SetTrigger(OPEN_POPUP_TRIGGER_NAME);
      JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.GenericTournamentPopupOpen, false, 0.1f, 1f);
    }

    public void PlayCloseAnimation()
    {
      _popupAnimator.SetTrigger(CLOSE_POPUP_TRIGGER_NAME);
      JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.ChristmasTournamentPopupClose, false, 0f, 1f);
    }

    public void OnBottomButtonClicked()
    {
      JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick, false, 0f, 1f);
      RedirectButtonClicked.SafeInvoke();
    }

    public void StopCalculatingResultsAnimation()
    {
      // Stops the loop but leaves the label active, showing whichever dot count was written last.
      if (_animateCalculatingResultsCoroutine != null)
      {
        StopCoroutine(_animateCalculatingResultsCoroutine);
      }
    }

    #region PrivateMethods

    /// <summary>
    /// Endless cycle of the label with zero to three trailing dots, each shown for 0.5 s, so one
    /// full cycle takes 2 s. WaitForSeconds runs on scaled time, and the loop ends only through
    /// StopCoroutine or when the object is disabled or destroyed.
    /// </summary>
    private IEnumerator AnimateCalculatingResultsLabel()
    {
      while (true)
      {
        UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL);
        yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
        UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + ".");
        yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
        UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + "..");
        yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
        UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + "...");
        yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
      }
    }

    private void UpdateCalculatingResultsLabel(string text)
    {
      CalculatingResultsText.text = text;
    }

    private void StartCalculatingResultsAnimation()
    {
      CalculatingResultsText.gameObject.SetActive(true);
      _animateCalculatingResultsCoroutine = AnimateCalculatingResultsLabel();
      StartCoroutine(_animateCalculatingResultsCoroutine);
    }

    /// <summary>
    /// Runs when the close state exits; the base view is told of the close only at this point.
    /// </summary>
    private void OnCloseAnimationExit()
    {
      ReportCloseClicked();
    }

    private void OnOpenAnimationExit()
    {
    }

    #endregion
  }
}
