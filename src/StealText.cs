using TMPro;
using UnityEngine;

/// <summary>
/// A cash amount shown over the scene (stolen cash, treasure chest winnings).
/// </summary>
public class StealText : MonoBehaviour
{
    [SerializeField] private TextMeshPro _text;

    public string Text { get; private set; }

    public void UpdateText(string text)
    {
        Text = text;
        if (_text != null)
        {
            _text.text = text;
        }
    }
}
