using UnityEngine;

/// <summary>
/// The map of the player's islands inside the islands map popup: the bar of the player's pirates and the pirate shop.
/// </summary>
public class IslandMap : MonoBehaviour
{
    public GameObject PirateBar;
    public PirateShop PirateShop;

    public void ShowPirateShop(bool isVisible)
    {
        if (PirateShop != null)
        {
            PirateShop.gameObject.SetActive(isVisible);
        }
    }
}
