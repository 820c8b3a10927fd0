using UnityEngine;

/// <summary>
/// The welcome message shown to a new player on his first game (a tutorial asset).
/// </summary>
public class FirstTimeMessage : MonoBehaviour
{
}
