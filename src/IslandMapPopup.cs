using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "my islands" map popup opened from the map navigation button: shows the island map, and its pirate shop
/// when asked; the close button hides it again.
/// </summary>
public class IslandMapPopup : MonoBehaviour
{
    public IslandMap IslandMap;
    public Button CloseButton;

    public bool IsOpen { get; private set; }

    private void Awake()
    {
        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(Close);
        }
    }

    public IEnumerator Show(bool openPirateShop)
    {
        gameObject.SetActive(true);
        IsOpen = true;
        if (IslandMap != null)
        {
            IslandMap.ShowPirateShop(openPirateShop);
        }

        yield return null;
    }

    public virtual void Close()
    {
        IsOpen = false;
        if (IslandMap != null)
        {
            IslandMap.ShowPirateShop(false);
        }
        gameObject.SetActive(false);
    }
}
