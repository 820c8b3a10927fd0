using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map shown while the player sails to his next island: how long it takes to unfold, the ship's sailing
/// animation, and the loading text of the next island.
/// </summary>
public class NextIslandMap : MonoBehaviour
{
    public float FoldingTime = 1f;
    public float ShipAnimationDelay = 0.5f;
    public Animation Ship;
    public Text LoadingText;
    public string LoadingTextFormat = "{0}%";

    public void SetLoadingText(float progress)
    {
        if (LoadingText != null)
        {
            LoadingText.text = string.Format(LoadingTextFormat, Mathf.RoundToInt(Mathf.Clamp01(progress) * 100f));
        }
    }
}
