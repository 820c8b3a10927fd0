using UnityEngine;

/// <summary>
/// The loading icon shown while the game waits (a purchase, an island loading): shown at a GUI point or in place,
/// optionally with the loading percentage.
/// </summary>
public class LoadingIcon : JellySingleton<LoadingIcon, LoadingIcon>
{
    [SerializeField] private GameObject _icon;
    [SerializeField] private TMPro.TextMeshProUGUI _percentText;

    public bool IsShown { get; private set; }

    public float Percent { get; private set; }

    public void Show()
    {
        IsShown = true;
        Percent = 0f;
        SetPercentText(string.Empty);
        GetIcon().SetActive(true);
    }

    public void Show(Vector3 guiPosition)
    {
        GetIcon().transform.position = guiPosition;
        Show();
    }

    public void ShowPercent(float percent)
    {
        Percent = percent;
        SetPercentText(string.Format("{0:0}%", percent * 100f));
    }

    public void Hide()
    {
        IsShown = false;
        GetIcon().SetActive(false);
    }

    private GameObject GetIcon()
    {
        return _icon != null ? _icon : gameObject;
    }

    private void SetPercentText(string text)
    {
        if (_percentText != null)
        {
            _percentText.text = text;
        }
    }
}
