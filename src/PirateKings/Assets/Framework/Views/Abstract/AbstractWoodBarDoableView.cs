/*
 * Base view for content that switches between a left and a right panel. Each panel is loaded from
 * its own prefab the first time it is chosen and is reused after that. Awake builds the two
 * top-bar buttons from the subclass's texts, with the left one pressed. SetContent must run before
 * ShowContent or HideContent, because both drive whichever panel Animator it last selected. They
 * fire an open or close trigger and then wait as long as the resulting clip lasts.
 */
using System.Collections;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Assets.Framework.Views.Abstract
{
  public abstract class AbstractWoodBarDoableView : View, ITopWoodBarContent
  {

    private const string CONTENT_OPEN_STATE_NAME = "ContentOpen";
    private const string CONTENT_CLOSE_STATE_NAME = "ContentClose";

    [SerializeField]
    private Sprite _woodBarTopIcon;

    [SerializeField]
    private GameObject _leftPrefab;

    [SerializeField]
    private GameObject _rightPrefab;
    /// <summary>
    /// Cached panel animators, each null until SetContent first picks that side.
    /// </summary>
    private Animator _leftContentAnimator;
    private Animator _rightContentAnimator;

    private Animator _contentAnimator;

    public Sprite TopWoodBarIcon => _woodBarTopIcon;

    public List<TopWoodBarButtonData> Buttons { get; private set; }
    public abstract string LeftButtonText { get; }
    public abstract string RightButtonText { get; }

    protected override void Awake()
    {
      base.Awake();

      // The abstract texts are read during the base Awake, so overrides must not depend on state a
      // subclass sets up later. The strings are copied into the button data, so later changes to
      // the properties do not reach this list.
      Buttons = new List<TopWoodBarButtonData>()
      {
        new TopWoodBarButtonData(){IsPressed = true, Text = LeftButtonText},
        new TopWoodBarButtonData(){IsPressed = false, Text = RightButtonText}
      };
    }

    public IEnumerator ShowContent()
    {
      gameObject.SetActive(true);
      _contentAnimator.SetTrigger(CONTENT_OPEN_STATE_NAME);

      // Waits one frame so the Animator acts on the trigger; reading the state info at once would
      // return the length of the previous state.
      yield return null;

      float clipLength = _contentAnimator.GetCurrentAnimatorStateInfo(0).length;
      yield return new WaitForSeconds(clipLength);
    }

    public IEnumerator HideContent(bool stayActive = false)
    {
      _contentAnimator.SetTrigger(CONTENT_CLOSE_STATE_NAME);

      yield return null;

      float clipLength = _contentAnimator.GetCurrentAnimatorStateInfo(0).length;
      yield return new WaitForSeconds(clipLength);

      // Deactivates only the panel object, not this view, unless stayActive is true.
      _contentAnimator.gameObject.SetActive(stayActive);
    }

    public void SetContent(WoodBarDoableViewType contentType)
    {
      Animator animator = null;
      switch (contentType)
      {
        case WoodBarDoableViewType.Left:
          animator = _leftContentAnimator;
          break;
        case WoodBarDoableViewType.Right:
          animator = _rightContentAnimator;
          break;
      }

      if (animator == null)
      {
        animator = SetContentAnimator(contentType);

        // Passing false keeps the prefab's local position, rotation and scale relative to this
        // view.
        animator.transform.SetParent(transform, false);
        
      }

      animator.gameObject.SetActive(true);
      _contentAnimator = animator;
    }

    private Animator SetContentAnimator(WoodBarDoableViewType contentType)
    {
      GameObject _instanceOfContent;
      switch (contentType)
      {
        case WoodBarDoableViewType.Left:
          _instanceOfContent = Instantiate(_leftPrefab);
          _leftContentAnimator = _instanceOfContent.GetComponent<Animator>();
          return _leftContentAnimator;
        case WoodBarDoableViewType.Right:
          _instanceOfContent = Instantiate(_rightPrefab);
          _rightContentAnimator = _instanceOfContent.GetComponent<Animator>();
          return _rightContentAnimator;

        default:
          return null;
      }
    }

  }
}
