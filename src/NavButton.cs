using UnityEngine;

/// <summary>
/// A navigation button of the game screen (slot machine, map): shown and hidden with the screens.
/// </summary>
public class NavButton : MonoBehaviour
{
    public bool IsShown
    {
        get { return gameObject.activeSelf; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
