using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The auto spin tutorial popup: the auto spin is explained, or its unlock message shown while it's locked.
    /// </summary>
    public class AutoSpinTutorialPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _messageText;

        public string Message { get; private set; }

        public void SetMessage(string message)
        {
            Message = message;
            if (_messageText != null)
            {
                _messageText.text = message;
            }
        }

        public void OnCloseClick()
        {
            ReportCloseClicked();
        }
    }
}
