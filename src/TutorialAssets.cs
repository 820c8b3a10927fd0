/*
 * Plays the tutorial's pointing hand over UI targets as taps and swipes, with click ripple and
 * swipe particle effects. The scene instance registers itself as Instance in Awake. Initialize
 * must run before any animation, because it caches the hand's fader, move tween and base render
 * queue. PlayHandAnimation maps a HandAnimations value to a target position and starts a
 * coroutine. All coroutines share the _isAnimationPlaying flag, and while it is set, new fading
 * taps and swipes are dropped. The flag is cleared at the end of those coroutines, or by
 * StopButtonClickAnimationNoFadeInFadeOut and FadeHand.
 */
using System;
using System.Collections;
using System.Linq;
using JellyTools;
using UnityEngine;

public class TutorialAssets : MonoBehaviour
{
    /// <summary>
    /// Selects which gesture PlayHandAnimation plays and where it points.
    /// </summary>
    public enum HandAnimations
    {
        None,
        PressButtonAnimation,
        SwipeToIsland,
        SwipeToOpenShop,
        PressItemInShopAnimation,
        SwipeToWheel,
        SwipeToCloseDaily,
        SwipeToCloseShop,
        ClickToOpenShop,
        ClickOnLeaderboard,
        ClickToShowIsland,
        ClickToShowWheel,
        ClickToCloseDaily,
        ClickToOpenSideMenu,
        ClickToOpenMap,
        ClickToOpenPirateShop,
        ClickToBuyPirate,
        ClickToClaim,
        SwipeToSwitchSpecialWheelMode
    }

    public ParticleSystem ClickRipples;
    /// <summary>
    /// Offset from the hand's local position where the click ripple is placed.
    /// </summary>
    public Vector3 ClickRipplesCompareToHand;
    public EnterPirateNamePopup EnterNamePopup;
    public GameObject FakeCloseDailyObject;
    public GameObject FakeToWheelObject;
    public GameObject FingerTip;
    public FirstIslandMessage FirstIslandMessage;
    public FirstTimeMessage FirstTimeMessage;
    public GameObject Hand;
    public ParticleSystem SwipeEffect;

    //Hand animation variables
    public int HorizontalSwipeLength = 500;
    public Easing.EaseType SwipeEase = Easing.EaseType.QuinticEaseInOut;
    public float SwipeSpeed = 1f;
    /// <summary>
    /// Used instead of HorizontalSwipeLength only when the swipe direction is exactly up or down.
    /// </summary>
    public int VerticalSwipeLength = 500;
    private GUIFader _handFader;
    private MoveTween _handMoveTween;
    /// <summary>
    /// Render queue the hand material had at Initialize. Each animation draws the hand at this
    /// value plus 100.
    /// </summary>
    private int _handRenderQueue;
    private bool _isAnimationPlaying;
    /// <summary>
    /// Two units along z, subtracted from navigation button positions to offset the hand in depth.
    /// </summary>
    private readonly Vector3 _doubleForward = Vector3.forward * 2f;
    public static TutorialAssets Instance { get; private set; }

    /// <summary>
    /// The most recent Awake sets Instance. The ripple object is activated here so that later
    /// ripple plays show.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        ClickRipples.gameObject.SetActive(true);
    }

    public void DestroySingletone()
    {
        // Unity's overloaded bool makes this false once the object is destroyed, so a second call
        // only clears Instance.
        if (this && gameObject)
        {
            // Includes inactive children. Each sprite is cleared before UnloadUnusedAssets runs.
            tk2dSprite[] sprites = transform.GetComponentsInChildren<tk2dSprite>(true);
            foreach (tk2dSprite singeleSprite in sprites)
            {
                singeleSprite.SetSprite((string)null);
            }
            Resources.UnloadUnusedAssets();
            Destroy(gameObject);
        }
        Instance = null;
    }

    /// <summary>
    /// Must run before any Play or Fade method, since those use the cached fader and tween.
    /// </summary>
    public void Initialize()
    {
        _handFader = Hand.GetComponent<GUIFader>();
        _handMoveTween = Hand.GetComponent<MoveTween>();
        _handRenderQueue = Hand.GetComponent<Renderer>().material.renderQueue;
    }

    /// <summary>
    /// Taps at a position given by the caller, with or without fading in and out.
    /// </summary>
    public void PlayHandClickAnimationAtPosition(HandAnimations animationm, Vector3 clickPosition, bool doFadeInOut)
    {
        if (doFadeInOut)
        {
            StartCoroutine(PlayButtonClickAnimation(clickPosition));
        }
        else
        {
            StartCoroutine(PlayButtonClickAnimationNoFadeInOut(clickPosition));
        }
    }

    public void PlayHandAnimation(HandAnimations handAnimation, Vector3 handStartWorldPosition)
    {
        switch (handAnimation)
        {
            // Only this value uses the given position: it converts it from world to GUI space and
            // swipes right. Every other value ignores the position.
            case HandAnimations.SwipeToSwitchSpecialWheelMode:
                StartCoroutine(PlaySwipeAnimation(CameraManager.WorldPointToGUIPoint(handStartWorldPosition), Vector3.right));
                break;
            default:
                PlayHandAnimation(handAnimation);
                break;
        }
    }


    public void PlayHandAnimation(HandAnimations handAnimation)
    {
        switch (handAnimation)
        {
            // None and ClickOnLeaderboard do nothing. Values with no case, such as
            // ClickToOpenSideMenu or ClickToClaim, throw ArgumentOutOfRangeException.
            case HandAnimations.None:
                break;
            case HandAnimations.PressButtonAnimation:
                // World-space targets are converted to GUI points. The shop and helper-object
                // targets are passed as they are.
                StartCoroutine(PlayButtonClickAnimation(CameraManager.WorldPointToGUIPoint(JellyServiceLocator.PirateKingsButton.ButtonTransform.position + Vector3.up)));
                break;
            case HandAnimations.SwipeToIsland:
                StartCoroutine(PlaySwipeAnimation(CameraManager.WorldPointToGUIPoint(JellySingletonHolder<IslandManager, IslandManager>.Instance.PlayerIsland.transform.position + Vector3.up * 20f), Vector3.left));
                break;
            case HandAnimations.SwipeToOpenShop:
                StartCoroutine(PlaySwipeAnimation(JellyServiceLocator.IslandShop.TopBar.transform.position, Vector3.up));
                break;
            case HandAnimations.ClickToOpenShop:
                StartCoroutine(PlayButtonClickAnimation(JellyServiceLocator.IslandShop.TopBar.transform.position - Vector3.forward));
                break;
            case HandAnimations.PressItemInShopAnimation:
                StartCoroutine(PlayButtonClickAnimation(JellyServiceLocator.IslandShop.ReturnItem(IslandItemType.Ships, 0).transform.position + (Vector3.back * 5f)));
                break;
            case HandAnimations.SwipeToWheel:
                StartCoroutine(PlaySwipeAnimation(FakeToWheelObject.transform.position, Vector3.right));
                break;
            case HandAnimations.SwipeToCloseDaily:
                StartCoroutine(PlaySwipeAnimation(FakeCloseDailyObject.transform.position, Vector3.down));
                break;
            case HandAnimations.SwipeToCloseShop:
                StartCoroutine(PlaySwipeAnimation(JellyServiceLocator.IslandShop.TopBar.transform.position, Vector3.down));
                break;
            case HandAnimations.ClickOnLeaderboard:
                break;

            case HandAnimations.ClickToShowIsland:
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.IslandNavButton.transform.position - _doubleForward));
                break;
            case HandAnimations.ClickToShowWheel:
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.WheelNavButton.transform.position - _doubleForward));
                break;
            case HandAnimations.ClickToCloseDaily:
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.WheelNavButton.transform.position - _doubleForward));
                break;
            case HandAnimations.ClickToOpenMap:
                // Subtracting (25, 30, 5) moves the hand left, down and lower on z than the
                // target.
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.MapNavPosition.position - new Vector3(25f, 30f, 5f)));
                break;
            case HandAnimations.ClickToOpenPirateShop:
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.IslandMapPopup.IslandMap.PirateBar.transform.position - new Vector3(25f, 30f, 5f)));
                break;
            case HandAnimations.ClickToBuyPirate:
                // Points at the first pirate shop button. First throws if there are no buttons.
                StartCoroutine(PlayButtonClickAnimation(JellySingletonHolder<GUIManager, GUIManager>.Instance.IslandMapPopup.IslandMap.PirateShop.Buttons.First().transform.position - new Vector3(25f, 30f, 5f)));
                break;
            default:
                throw new ArgumentOutOfRangeException("handAnimation");
        }
    }

    private IEnumerator PlayButtonClickAnimation(Vector3 handPos)
    {
        // A request made while another hand animation is running is dropped, not queued.
        if (!_isAnimationPlaying)
        {
            //Set animation is playing flag to true, so we disable all alternative animations
            _isAnimationPlaying = true;
            _handMoveTween.Stop();

            // Offsetting by the fingertip's local position puts the fingertip, not the hand's
            // pivot, on the target.
            Hand.transform.position = handPos - FingerTip.transform.localPosition;
            ResetHandRotation();
            Hand.SetActive(true);
            Hand.GetComponent<Renderer>().material.renderQueue = _handRenderQueue + 100;
            // Waits for the fade-in to finish. Then it pauses 0.5 s, taps, waits 0.2 s, returns to
            // the rest pose, waits 0.5 s and fades out.
            yield return StartCoroutine(_handFader.FadeIn());

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PlayClick());

            yield return new WaitForSeconds(0.2f);
            ResetHandRotation();
            yield return new WaitForSeconds(0.5f);
            _handFader.FadeOut(null, true);

            // Cleared as soon as the fade-out starts, so a new animation can begin while the hand
            // is still fading.
            _isAnimationPlaying = false;
        }
    }

    private IEnumerator PlayButtonClickAnimationNoFadeInOut(Vector3 handPosition)
    {
        // The hand moves even while an animation is running, so repeated calls move the tap to the
        // new position.
        Hand.transform.position = handPosition - FingerTip.transform.localPosition;

        // Unlike the fading version, this leaves the hand shown and the flag set when it ends.
        // StopButtonClickAnimationNoFadeInFadeOut or FadeHand clears it.
        if (!_isAnimationPlaying)
        {
            _isAnimationPlaying = true;
            _handMoveTween.Stop();

            ResetHandRotation();
            Hand.SetActive(true);
            Hand.GetComponent<Renderer>().material.renderQueue = _handRenderQueue + 100;
            _handFader.Show();

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PlayClick());

            yield return new WaitForSeconds(0.2f);
            ResetHandRotation();
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            // While already playing, only the tap is replayed at the new position.
            StartCoroutine(PlayClick());
            yield return new WaitForSeconds(0.2f);
            ResetHandRotation();
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StopButtonClickAnimationNoFadeInFadeOut()
    {
        // Hides the hand at once, with no fade.
        _handFader.Hide();
        _isAnimationPlaying = false;
    }

    private IEnumerator PlaySwipeAnimation(Vector3 startPos, Vector3 direction)
    {
        if (!_isAnimationPlaying)
        {
            //Set animation is playing flag to true, so we disable all alternative animations
            _isAnimationPlaying = true;
            _handMoveTween.Stop();

            // Also moved 3 units back on z compared with the tap positions.
            Hand.transform.position = startPos - FingerTip.transform.localPosition + (Vector3.back * 3f);
            ResetHandRotation();
            Hand.SetActive(true);
            Hand.GetComponent<Renderer>().material.renderQueue = _handRenderQueue + 100;
            yield return StartCoroutine(_handFader.FadeIn());

            SwipeEffect.Play();
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(PlayClick());

            yield return new WaitForSeconds(0.2f);
            // With the default lengths and direction left, the hand travels 500 units left of
            // where it started.
            int swipeLength = HorizontalSwipeLength;
            if (direction == Vector3.up || direction == Vector3.down)
            {
                swipeLength = VerticalSwipeLength;
            }
            _handMoveTween.Play(Hand.transform.position + (direction * swipeLength), SwipeSpeed, SwipeEase);

            yield return new WaitForSeconds(0.35f);
            // HandFadedOut stops and clears the swipe trail once the hand has faded out.
            _handFader.FadeOut(HandFadedOut, true);

            _isAnimationPlaying = false;
        }
    }

    /// <summary>
    /// A tap: the ripple plays at the hand, then after 0.1 s the hand tilts to -12 degrees as the
    /// pressed pose.
    /// </summary>
    private IEnumerator PlayClick()
    {
        ClickRipples.transform.localPosition = Hand.transform.localPosition + ClickRipplesCompareToHand;
        ClickRipples.Play();
        yield return new WaitForSeconds(0.1f);
        Hand.transform.localRotation = Quaternion.Euler(0, 0, -12);
    }

    /// <summary>
    /// -24 degrees about z is the resting pose between taps.
    /// </summary>
    private void ResetHandRotation()
    {
        Hand.transform.localRotation = Quaternion.Euler(0, 0, -24);
    }

    public void ShowEnterNamePopup()
    {
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowAvatarEnterNamePopup();
    }

    public void FadeHand()
    {
        // Clears the flag without stopping a running coroutine, which still runs its remaining
        // steps.
        _isAnimationPlaying = false;
        _handFader.FadeOut(null, true);
    }

    private void HandFadedOut()
    {
        SwipeEffect.Stop();
        SwipeEffect.Clear();
    }
}
