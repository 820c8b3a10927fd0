/*
 * Owns the blocking UI around a purchase. HandlePurchaseStart takes a full input lock and shows
 * the loading icon over a popup dark background. HandlePurchaseEnd releases that lock and resets
 * the background to none.
 */
using PirateKings.GUI.Darkbackground;
using PirateKings.Input;
using JellyTools;

namespace PirateKings.Assets.Scripts.Framework.Commands.Billing
{
    public class BuyProductCommandViewControl
    {
        private const string LOCK_INPUT_OBJECT_NAME = "BuyPackageCommand";
        private const string LOCK_INPUT_DESCRIPTION = "Buy item";
        
        /// <summary>
        /// The handle returned by the input manager; UnlockInput must pass this same object back to
        /// release the lock.
        /// </summary>
        private InputLockObject _inputLock;
        /// <summary>
        /// Guards HideUi so that ending a purchase that never started does not hide a loading icon
        /// or background shown by other code.
        /// </summary>
        private bool _wasUiShown;
        
        public void HandlePurchaseStart()
        {
            LockInput();
            ShowUi();
        }

        public void HandlePurchaseEnd()
        {
            UnlockInput();
            HideUi();
        }

        private void LockInput()
        {
            _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, LOCK_INPUT_OBJECT_NAME, LOCK_INPUT_DESCRIPTION, false));
        }

        private void UnlockInput()
        {
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        }
        
        private void ShowUi()
        {
            _wasUiShown = true;
            LoadingIcon.Instance.Show();
            JellyServiceLocator.CoroutineService.StartCoroutine(UguiDarkBackgrounds.Instance.SetBackground(UguiDarkBackgrounds.BackgroundType.PopupBackground, false));
        }

        private void HideUi()
        {
            if (!_wasUiShown)
            {
                return;
            }

            LoadingIcon.Instance.Hide();
            JellyServiceLocator.CoroutineService.StartCoroutine(UguiDarkBackgrounds.Instance.SetBackground(UguiDarkBackgrounds.BackgroundType.None, false));
        }
    }
}
