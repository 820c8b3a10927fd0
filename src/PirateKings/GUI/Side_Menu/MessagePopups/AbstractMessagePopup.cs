/*
 * Base behaviour for message popups. Show records the popup type, activates the object and asks
 * the subclass's InternalShow to fill in content. If that fails, the popup closes with Error.
 * Otherwise it runs the base Show, fades in and plays a bouncing scale tween. While Show is
 * setting up, _isShowInitializing makes Close do nothing. Close reports the click, logs analytics,
 * handles out-of-spins follow-ups and starts the fade-out. OnFadedOut then finishes the base
 * close, raises OnPopupClosed, may offer Facebook connect and shows queued popups. ConfirmAction
 * chooses a purchase or relogin by popup type before closing.
 */
using System;
using System.Collections;
using JellyTools;
using JellyTools.Utils;
using UnityEngine;

namespace PirateKings.GUI.Side_Menu.MessagePopups
{
    /// <summary>
    /// Awake fetches this component with GetComponent and routes every scale change through it, so
    /// it must be present.
    /// </summary>
    [RequireComponent(typeof(ValueToTween))]
    public abstract class AbstractMessagePopup : Popup
    {
        [SerializeField]
        private GUIFader _fadingObject;

        private ValueToTween _scalingTween;
        private Transform _transform;
        /// <summary>
        /// Holds the starting local scale; the tween only overwrites x and y, so z keeps its
        /// original value.
        /// </summary>
        private Vector3 _currentScale;
        /// <summary>
        /// True from the start of Show until the tween starts, or until InternalShow fails; Close
        /// returns early while it is set.
        /// </summary>
        private bool _isShowInitializing;

        /// <summary>
        /// Raised from OnFadedOut, after the fade-out completes and the base close has run, not
        /// when Close is first called.
        /// </summary>
        public event Action OnPopupClosed;

        public MessagePopup.PopupType CurrentPopupType { get; private set; }

        protected abstract bool InternalShow(params object[] param);

        protected override void Awake()
        {
            base.Awake();

            _scalingTween = GetComponent<ValueToTween>();
            _scalingTween.OnValueChanged = OnScaleTweenValueChanged;
            _transform = transform;
            _currentScale = _transform.localScale;
        }

        /// <summary>
        /// Returns false when the popup is not open so the event is not consumed; otherwise it goes
        /// through the virtual CloseClicked so subclass overrides, such as passing analytics data,
        /// still apply.
        /// </summary>
        protected override bool GotCloseEvent()
        {
            if (!IsOpen)
            {
                return false;
            }

            CloseClicked();
            return true;
        }

        private void OnScaleTweenValueChanged(float currentValue)
        {
            // A tween value of 0.5 gives half size on x and y, and 1 gives full size.
            _currentScale.x = _currentScale.y = currentValue;
            _transform.localScale = _currentScale;
        }

        public IEnumerator Show(MessagePopup.PopupType popupType, bool disableInput, float showTime = -1f, params object[] param)
        {
            CurrentPopupType = popupType;
            // Set before activation and InternalShow so any Close request made during setup is
            // ignored.
            _isShowInitializing = true;
            gameObject.SetActive(true);

            bool wasShowValid = InternalShow(param);
            if (!wasShowValid)
            {
                // The flag must be cleared first; otherwise the Close below would return early and
                // the failed popup would stay active.
                _isShowInitializing = false;
                Close(AnalyticsManager.ExtraData.Error);
                yield break;
            }

            // The base Show and then the fade-in are each awaited, so the scale tween starts only
            // after the popup has fully faded in.
            yield return BaseShowCaller(disableInput, showTime);
            yield return StartCoroutine(_fadingObject.FadeIn(null));

            try
            {
                // Tweens the scale from 0.5 to 1 over 0.2 with a bouncing ease; if Play throws,
                // the catch sets full scale so the popup is not left at a partial size.
                _scalingTween.Play(0.5f, 1f, 0.2f, Easing.EaseType.EaseInOutBounce, 0f, false);
            }
            catch
            {
                transform.localScale = Vector3.one;
            }

            _isShowInitializing = false;
        }

        public void Close(AnalyticsManager.ExtraData actionTaken, AnalyticsPopupData analyticsPopupData = null)
        {
            // Close requests that arrive while Show is still setting up are dropped.
            if (_isShowInitializing)
            {
                return;
            }

            JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();
            LogAbstractMessagePopupClosed(actionTaken, analyticsPopupData);
            OnCloseOutOfSpinsPopup(actionTaken);
            // The fade-out finishes in OnFadedOut; the parameterless Close below runs right away,
            // before the fade ends.
            _fadingObject.FadeOut(OnFadedOut, true);
            Close();
        }

        private void OnCloseOutOfSpinsPopup(AnalyticsManager.ExtraData actionTaken)
        {
            if (CurrentPopupType != MessagePopup.PopupType.OutOfSpins)
            {
                return;
            }

            // Stops the once-per-second countdown that the out-of-spins popup starts with
            // InvokeRepeating; CancelInvoke matches it by method name on this object.
            CancelInvoke("UpdateNextSpinTime");
            TutorialManager.Instance.OnSpinsPopupClosed();

            bool isFunnelEnabled = LoginResponseContainer.LoginResponse.Variables.is_out_of_spins_funnel_enabled;
            // Logged into Facebook with the funnel off: the invite popup is offered unless spins
            // were bought or all friends were already invited. In every other state, modal input
            // is cleared unless spins were bought.
            if (JellyServiceLocator.PirateKingsFacebook.IsLoggedIn && !isFunnelEnabled)
            {
                if (actionTaken != AnalyticsManager.ExtraData.BuySpins && !JellySingletonHolder<InvitePopup, InvitePopup>.Instance.DidInviteAll)
                {
                    // Hosting the coroutine on the helper object keeps it running after this popup
                    // is deactivated.
                    JBMonoHelper.HelperGameObject.StartCoroutine(JellySingletonHolder<InvitePopup, InvitePopup>.Instance.Show(AnalyticsManager.ExtraData.OutOfSpinsPopup, true, PopupTrigger.OOSInvite));
                }
            }
            else if (actionTaken != AnalyticsManager.ExtraData.BuySpins)
            {
                JellyServiceLocator.InputManager.ClearModal();
            }
        }

        private void LogAbstractMessagePopupClosed(AnalyticsManager.ExtraData actionTaken, AnalyticsPopupData analyticsPopupData)
        {
            if (analyticsPopupData == null)
            {
                // Without supplied data, the close is logged with default values: -1 for the
                // numbers and empty strings.
                AnalyticsManager.LogPopupClosed(CurrentPopupType, actionTaken, PopupTrigger.None, -1, string.Empty, string.Empty, -1L, string.Empty, -1);
            }
            else
            {
                AnalyticsManager.LogPopupClosed(analyticsPopupData);
            }
        }

        private void OnFadedOut()
        {
            base.Close();

            if (OnPopupClosed != null)
            {
                OnPopupClosed();
            }

            // Facebook connect prompts follow an out-of-spins close only when the funnel is off.
            bool isFunnelEnabled = LoginResponseContainer.LoginResponse.Variables.is_out_of_spins_funnel_enabled;
            if (!isFunnelEnabled)
            {
                HandleOutOfSpinsPopupClosed();
            }

            JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowQueuedPopups();
        }

        private void HandleOutOfSpinsPopupClosed()
        {
            if (CurrentPopupType != MessagePopup.PopupType.OutOfSpins)
            {
                return;
            }

            // Not logged in leads to the connect popup; logged in without the friends permission
            // leads to the permissions popup; otherwise nothing is shown.
            if (!JellyServiceLocator.PirateKingsFacebook.IsLoggedIn)
            {
                JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowFacebookConnectPopup(FacebookConnect.ConnectPopupType.Connect, PopupTrigger.OutOfSpins);
                return;
            }

            if (!JellyServiceLocator.PirateKingsFacebook.IsFriendsPermissionGranted)
            {
                JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowFacebookConnectPopup(FacebookConnect.ConnectPopupType.ProvideFriendsPermissions, PopupTrigger.OutOfSpins);
            }
        }

        /// <summary>
        /// Starts base.Show as a coroutine on this object, which keeps the base call outside the
        /// iterator body of Show.
        /// </summary>
        private Coroutine BaseShowCaller(bool disableInput, float showTime)
        {
            return StartCoroutine(base.Show(disableInput, showTime));
        }

        public virtual void CloseClicked()
        {
            JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();
            Close(AnalyticsManager.ExtraData.PopupClosed);
        }

        /// <summary>
        /// OutOfSpins returns without closing here, so the purchase flow decides what happens next.
        /// OutOfCash closes with BuyCash. SessionExpired and any other type close with Error.
        /// </summary>
        public void ConfirmAction()
        {
            AnalyticsManager.ExtraData actionTaken = AnalyticsManager.ExtraData.Error;

            switch (CurrentPopupType)
            {
                case MessagePopup.PopupType.OutOfSpins:
                    JellySingletonHolder<GUIManager, GUIManager>.Instance.BuyOutOfSpinsItem();
                    return;
                case MessagePopup.PopupType.OutOfCash:
                    actionTaken = AnalyticsManager.ExtraData.BuyCash;
                    JellySingletonHolder<GUIManager, GUIManager>.Instance.BuyCash();
                    break;
                case MessagePopup.PopupType.SessionExpired:
                    JellySingletonHolder<GameManager, GameManager>.Instance.Relogin();
                    break;
            }

            Close(actionTaken);
        }
    }
}
