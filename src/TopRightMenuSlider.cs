/*
 * IsVisible follows the requested state at once, while the object itself is toggled directly or,
 * with animate and an animator, through the animator's IsVisible parameter.
 */
using UnityEngine;

/// <summary>
/// Slides the top right menu (cash and shields) in and out of the screen.
/// </summary>
public class TopRightMenuSlider : MonoBehaviour
{
    private const string IS_VISIBLE_PARAM = "IsVisible";

    [SerializeField] private Animator _animator;

    public bool IsVisible { get; private set; }

    protected virtual void Awake()
    {
        IsVisible = gameObject.activeSelf;
    }

    public void SlideIn(bool animate)
    {
        SetVisible(true, animate);
    }

    public void SlideOut(bool animate)
    {
        SetVisible(false, animate);
    }

    private void SetVisible(bool isVisible, bool animate)
    {
        IsVisible = isVisible;

        if (animate && _animator != null)
        {
            if (isVisible)
            {
                // Activated first so the animator can play the slide in; an animated slide out
                // leaves the object active here.
                gameObject.SetActive(true);
            }
            _animator.SetBool(IS_VISIBLE_PARAM, isVisible);
            return;
        }

        gameObject.SetActive(isVisible);
    }
}
