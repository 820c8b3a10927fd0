/*
 * Popup that shows the player's own share code. Its share buttons pass their id as a string, and a
 * separate button asks to add a friend by code.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class InviteMatiesPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _myCode;
        [SerializeField] private GameObject _codeArea;
        
        public event Action<ShareMyCodeButtonType> ShareMyCodeClicked;
        public event Action AddFriendByCodeClicked;

        public void ShareMyCodeClickedFromUI(string buttonId)
        {
            // buttonId must match a ShareMyCodeButtonType member name exactly, including case, or
            // Enum.Parse throws ArgumentException.
            var buttonType = (ShareMyCodeButtonType)Enum.Parse(typeof(ShareMyCodeButtonType), buttonId);
            ShareMyCodeClicked.SafeInvoke(buttonType);
        }

        public void AddFriendByCodeClickedFromUI()
        {
            AddFriendByCodeClicked.SafeInvoke();
            AnalyticsManager.LogAddFriendByCodeClicked();
        }

        public void CloseButtonClickedFromUI()
        {
            ReportCloseClicked();
        }

        public void SetShareCode(string shareCode)
        {
            // A null or empty code hides the code area and leaves the label as it was.
            if (string.IsNullOrEmpty(shareCode))
            {
                _codeArea.SetActive(false);
                return;
            }

            // Puts a dash at the middle index, so "AB12CD34" shows as "AB12-CD34"; an odd length
            // such as 7 puts the dash after the third character.
            _myCode.text = shareCode.Insert(shareCode.Length / 2, "-");
        }
    }
}
