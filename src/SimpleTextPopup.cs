/*
 * Sets the popup's text from the message type and runs the base popup's show coroutine. Afterwards
 * it deactivates the object unless the popup reports that it is still open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short text message popup (server error, connection failure...) shown for a few seconds.
/// </summary>
public class SimpleTextPopup : Popup
{
    public enum MessageTextType
    {
        ServerError,
        ConnectionFailure,
        CoinAlreadyInserted,
        AttackIslandChanged,
        NotEnoughCashAndIAPNotWorking
    }

    [SerializeField] private Text _text;

    public MessageTextType CurrentMessage { get; private set; }

    public IEnumerator Show(MessageTextType messageType, bool disableInput, float showTime)
    {
        CurrentMessage = messageType;
        if (_text != null)
        {
            _text.text = GetMessageText(messageType);
        }

        Debugger.Log("SimpleTextPopup: " + messageType);
        yield return StartCoroutine(Show(disableInput, showTime));
        // The base show may leave the popup open; only a closed popup is deactivated here.
        if (!IsOpen)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only ConnectionFailure has a localized string; every other type shows its enum name as the
    /// text.
    /// </summary>
    private static string GetMessageText(MessageTextType messageType)
    {
        switch (messageType)
        {
            case MessageTextType.ConnectionFailure:
                return PirateKingStrings.SimpleTextPopup.ConnectionFailure;
            default:
                return messageType.ToString();
        }
    }
}
