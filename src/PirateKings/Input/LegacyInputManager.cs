/*
 * Gates game input through a stack of locks and two modal lists. LockInput pushes a lock and
 * UnlockInput removes one; after each change UpdateInputMode takes the mode of the newest lock, or
 * All when none is left, and raises OnInputChange only when the mode differs. The modal calls
 * replace, add to, remove from or clear the legacy list or the Unity UI list, then raise
 * OnModalChange. TakesTouch combines the enabled flag, the mode and the legacy modal list to
 * decide on a single touch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JellyTools;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Input
{
    /// <summary>
    /// Keeps the input locks callers take: the lock taken last decides the current input mode, and
    /// when the last lock is given back all input is taken again. Also keeps the modal objects
    /// (legacy GUI and Unity UI ones apart).
    /// </summary>
    public class LegacyInputManager : ILegacyInputManager, IDisposable
    {
        private const string PRINT_HEADER_FORMAT = "Input locks ({0}), current mode: {1}, enabled: {2}";
        private const string PRINT_LOCK_FORMAT = "\n{0}. {1}";

        /// <summary>
        /// Kept oldest first, and only the last entry sets the mode, so removing a lock below the
        /// top leaves the mode as it is. LockInput makes a new object on every call, so the same
        /// request locked twice gives two locks, and each must be given back.
        /// </summary>
        private readonly List<InputLockObject> _inputLocks = new List<InputLockObject>();
        private readonly List<GameObject> _modals = new List<GameObject>();
        private readonly List<GameObject> _uguiModals = new List<GameObject>();

        public event Action<SwipeDirection, float, float> OnSwipe;
        public event Action<InputMode> OnInputChange;
        public event Action<bool> OnModalChange;

        public InputMode CurrentInputMode { get; private set; }
        public bool Enabled { get; set; }

        public bool HasModal
        {
            get { return _modals.Count > 0 || _uguiModals.Count > 0; }
        }

        public LegacyInputManager()
        {
            CurrentInputMode = InputMode.All;
            Enabled = true;
        }

        #region Input Locks

        /// <summary>
        /// Example: with a None lock held, locking GuiOnly makes GuiOnly current and raises
        /// OnInputChange. The returned object is the only handle that UnlockInput accepts for this
        /// lock.
        /// </summary>
        public InputLockObject LockInput(InputLockRequest inputLockRequest)
        {
            InputLockObject inputLockObject = new InputLockObject(inputLockRequest);
            _inputLocks.Add(inputLockObject);
            UpdateInputMode();

            return inputLockObject;
        }

        /// <summary>
        /// A null lock, a lock already given back or one never handed out is ignored and raises no
        /// event, so a second unlock of the same lock does nothing.
        /// </summary>
        public void UnlockInput(InputLockObject inputLockObject)
        {
            if (inputLockObject == null || !_inputLocks.Remove(inputLockObject))
                return;

            UpdateInputMode();
        }

        public void PrintInputLock()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(PRINT_HEADER_FORMAT, _inputLocks.Count, CurrentInputMode, Enabled);

            for (int i = 0; i < _inputLocks.Count; i++)
            {
                builder.AppendFormat(PRINT_LOCK_FORMAT, i + 1, _inputLocks[i]);
            }

            Debugger.Log(builder.ToString());
        }

        /// <summary>
        /// Example: locks [None, GuiOnly] give GuiOnly; giving back GuiOnly gives None; giving back
        /// None empties the list and gives All.
        /// </summary>
        private void UpdateInputMode()
        {
            InputMode inputMode = _inputLocks.Count > 0
                ? _inputLocks[_inputLocks.Count - 1].Request.InputMode
                : InputMode.All;

            // No event is raised when the mode stays the same, as when a lock under the top is
            // removed or a new lock repeats the current mode.
            if (inputMode == CurrentInputMode)
                return;

            CurrentInputMode = inputMode;
            OnInputChange.SafeInvoke(inputMode);
        }

        #endregion

        #region Modals

        /// <summary>
        /// Replaces the chosen list rather than adding to it, so passing no objects empties it. It
        /// reports whether either list is non-empty, even when nothing changed.
        /// </summary>
        public void SetModal(bool isUguiModal, params GameObject[] modal)
        {
            List<GameObject> modals = GetModals(isUguiModal);
            modals.Clear();
            modals.AddRange(modal);

            OnModalChange.SafeInvoke(HasModal);
        }

        public void SetModal(params GameObject[] modal)
        {
            SetModal(false, modal);
        }

        /// <summary>
        /// Empties both lists and always reports false.
        /// </summary>
        public void ClearModal()
        {
            _modals.Clear();
            _uguiModals.Clear();

            OnModalChange.SafeInvoke(false);
        }

        /// <summary>
        /// Collects each root and all its descendants, depth first, and makes them the whole legacy
        /// modal list; the Unity UI list is not touched.
        /// </summary>
        public void SetRecursiveModal(params GameObject[] target)
        {
            List<GameObject> modal = new List<GameObject>();

            foreach (GameObject root in target)
            {
                AddWithChildren(root.transform, modal);
            }

            SetModal(false, modal.ToArray());
        }

        /// <summary>
        /// An object already in the list isn't added twice, but the event still fires.
        /// </summary>
        public void AddToModal(GameObject newObject, bool isUguiModal = false)
        {
            List<GameObject> modals = GetModals(isUguiModal);
            if (!modals.Contains(newObject))
            {
                modals.Add(newObject);
            }

            OnModalChange.SafeInvoke(HasModal);
        }

        /// <summary>
        /// Removing an object that isn't in the list changes nothing, yet the event is still
        /// raised.
        /// </summary>
        public void RemoveFromModals(GameObject newObject, bool isUguiModal = false)
        {
            GetModals(isUguiModal).Remove(newObject);

            OnModalChange.SafeInvoke(HasModal);
        }

        /// <summary>
        /// Whether the touch dispatch takes a touch on a scene object: input is enabled, the current mode takes it
        /// (All; GuiOnly: a legacy GUI object only), and while modals are set it is one of them.
        /// </summary>
        public bool TakesTouch(GameObject touched, bool isGuiObject)
        {
            // When input is disabled, or the mode is None or UGuiOnly, every touch is refused
            // here; GuiOnly lets through only legacy GUI objects. Only the legacy modal list is
            // checked, and an empty one lets any object through.
            if (!Enabled || !(CurrentInputMode == InputMode.All || (CurrentInputMode == InputMode.GuiOnly && isGuiObject)))
                return false;

            return _modals.Count == 0 || _modals.Contains(touched);
        }

        private List<GameObject> GetModals(bool isUguiModal)
        {
            return isUguiModal ? _uguiModals : _modals;
        }

        private static void AddWithChildren(Transform root, List<GameObject> modal)
        {
            modal.Add(root.gameObject);

            foreach (Transform child in root)
            {
                AddWithChildren(child, modal);
            }
        }

        #endregion

        /// <summary>
        /// Drops the locks, the modals and every event subscriber without raising OnInputChange or
        /// OnModalChange. CurrentInputMode keeps its last value.
        /// </summary>
        public void Dispose()
        {
            _inputLocks.Clear();
            _modals.Clear();
            _uguiModals.Clear();

            OnSwipe = null;
            OnInputChange = null;
            OnModalChange = null;
        }
    }
}
