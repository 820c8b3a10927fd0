using UnityEngine;

/// <summary>
/// The tutorial's popup where a new player enters his pirate name (a tutorial asset; the name itself is entered in the AvatarEnterName popup).
/// </summary>
public class EnterPirateNamePopup : MonoBehaviour
{
}
