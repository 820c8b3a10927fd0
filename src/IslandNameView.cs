using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label over the player's island with the island owner's name and the island level. Hiding it locks it hidden
/// (while the island is changed) until ClearHideLock.
/// </summary>
public class IslandNameView : MonoBehaviour
{
    public static IslandNameView Instance { get; private set; }

    public GameObject Label;
    public Text NameText;
    public string NameFormat = "{0}";
    public float ShowDelay = 0.3f;

    private bool _isHideLocked;

    public bool IsShown { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public IEnumerator Show(SimplePlayer player)
    {
        if (_isHideLocked)
        {
            yield break;
        }

        yield return new WaitForSeconds(ShowDelay);

        if (_isHideLocked)
        {
            yield break;
        }

        if (NameText != null && player != null)
        {
            NameText.text = string.Format(NameFormat, player.Name, player.IslandLevel);
        }

        SetLabelVisible(true);
    }

    public void Hide()
    {
        _isHideLocked = true;
        SetLabelVisible(false);
    }

    public void ClearHideLock()
    {
        _isHideLocked = false;
    }

    private void SetLabelVisible(bool isVisible)
    {
        IsShown = isVisible;
        if (Label != null)
        {
            Label.SetActive(isVisible);
        }
    }
}
