/*
 * Queues action popups and shows them one at a time, with CurrentPopup being null as the idle
 * state that all three public paths check. Show enqueues the data and only starts the display when
 * idle. ShowNext dequeues, fills the text, activates the root and may start an auto-hide timer.
 * Close, called by the button or the timer, stops the timer, hides the root, runs the closed
 * callback and then moves on to the next queued popup.
 */
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the action popups one after the other: the popup shows its text until closed (or until its auto hide
/// timeout), then calls the data's close callback and shows the next queued one.
/// </summary>
public class ActionPopupManager : MonoBehaviour, IActionPopupManager
{
    [SerializeField] private GameObject _popupRoot;
    [SerializeField] private TextMeshProUGUI _text;

    /// <summary>
    /// First in, first out, so popups appear in the order Show received them.
    /// </summary>
    private readonly Queue<BaseActionPopupData> _queue = new Queue<BaseActionPopupData>();
    /// <summary>
    /// Kept so Close can stop the timer when the popup is closed early; a running timer left behind
    /// would later close the next popup.
    /// </summary>
    private Coroutine _autoHideCoroutine;

    public BaseActionPopupData CurrentPopup { get; private set; }

    public void Show(BaseActionPopupData data)
    {
        if (data == null)
        {
            return;
        }

        _queue.Enqueue(data);
        // While a popup is showing, the new data only waits in the queue until Close reaches it.
        if (CurrentPopup == null)
        {
            ShowNext();
        }
    }

    /// <summary>
    /// Close button handler of the popup.
    /// </summary>
    public void Close()
    {
        if (CurrentPopup == null)
        {
            return;
        }

        if (_autoHideCoroutine != null)
        {
            StopCoroutine(_autoHideCoroutine);
            _autoHideCoroutine = null;
        }

        BaseActionPopupData closed = CurrentPopup;
        // Cleared before the callback runs, so a Show called from inside OnClosed finds the
        // manager idle and shows its popup right away.
        CurrentPopup = null;
        if (_popupRoot != null)
        {
            _popupRoot.SetActive(false);
        }

        closed.OnClosed.SafeInvoke();
        // Skipped when the callback already started a popup through Show, so a second one is not
        // dequeued over it.
        if (CurrentPopup == null)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (_queue.Count == 0)
        {
            return;
        }

        CurrentPopup = _queue.Dequeue();
        Debugger.Log("ActionPopupManager showing " + CurrentPopup.Type);

        if (_text != null)
        {
            _text.text = GetText(CurrentPopup);
        }
        if (_popupRoot != null)
        {
            _popupRoot.SetActive(true);
        }

        // A timeout of 0 or less starts no timer, and the popup stays until Close.
        if (CurrentPopup.AutoHideTimeout > 0)
        {
            _autoHideCoroutine = StartCoroutine(AutoHide(CurrentPopup.AutoHideTimeout));
        }
    }

    private IEnumerator AutoHide(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        // Cleared first so Close does not try to stop the coroutine that is calling it.
        _autoHideCoroutine = null;
        Close();
    }

    private static string GetText(BaseActionPopupData data)
    {
        string playerName = data.Player != null ? data.Player.Name : string.Empty;
        // Null for any other data class; the Attack text then reads "damaged" with an empty item,
        // e.g. Amount 50 and player P give "You damaged P's  and gained 50".
        var attack = data as AttackActionPopupData;
        switch (data.Type)
        {
            case ActionQueueType.Attack:
                if (attack != null && attack.IsBlocked)
                {
                    return string.Format("{0} blocked your attack", playerName);
                }
                return string.Format("You {0} {1}'s {2} and gained {3}", attack != null && attack.IsDestroyed ? "destroyed" : "damaged",
                    playerName, attack != null ? attack.AttackedItem : string.Empty, data.Amount);
            case ActionQueueType.AttackedBy:
                return string.Format("{0} attacked you", playerName);
            case ActionQueueType.StolenBy:
                return string.Format("{0} stole {1}", playerName, data.Amount);
            case ActionQueueType.FriendRequest:
                return "Friend request sent";
            // Types without their own text show their enum name.
            default:
                return data.Type.ToString();
        }
    }
}
