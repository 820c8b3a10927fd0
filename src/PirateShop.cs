using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pirate shop of the islands map: the buy buttons of the pirates on sale.
/// </summary>
public class PirateShop : MonoBehaviour
{
    public List<GameObject> Buttons = new List<GameObject>();
}
