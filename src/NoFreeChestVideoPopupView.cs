/*
 * Drives a popup's text labels, where the body slot shows either a message or a timer.
 * SetTextMessage and SetTimerText each hide the other's label before showing their own, so
 * whichever was called last decides which one is visible.
 */
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

public class NoFreeChestVideoPopupView : BasePopupView
{
    [SerializeField] private TextMeshProUGUI _title;
    [SerializeField] private TextMeshProUGUI _subTitle;
    [SerializeField] private TextMeshProUGUI _textMessage;
    [SerializeField] private TextMeshProUGUI _timer;
    [SerializeField] private TextMeshProUGUI _buttonText;

    public void SetTextMessage(string text)
    {
        _timer.gameObject.SetActive(false);

        _textMessage.gameObject.SetActive(true);
        _textMessage.text = text;
    }
    
    /// <summary>
    /// Changes only the alignment, so it holds for whatever text SetTextMessage sets, whether
    /// called before or after it.
    /// </summary>
    public void SetTextMessageAlignment(TextAlignmentOptions alignment)
    {
        _textMessage.alignment = alignment;
    }

    public void SetTitle(string text)
    {
        _title.text = text;
    }

    public void SetSubTitle(string text)
    {
        _subTitle.text = text;
    }

    public void SetTimerText(string text)
    {
        _textMessage.gameObject.SetActive(false);

        _timer.gameObject.SetActive(true);
        _timer.text = text;
    }

    public void SetButtonText(string text)
    {
        _buttonText.text = text;
    }

    public void CloseButtonClickHandler()
    {
        ReportCloseClicked();
    }
}
