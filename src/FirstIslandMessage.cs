using UnityEngine;

/// <summary>
/// The message shown to a new player when he first reaches his island (a tutorial asset).
/// </summary>
public class FirstIslandMessage : MonoBehaviour
{
}
