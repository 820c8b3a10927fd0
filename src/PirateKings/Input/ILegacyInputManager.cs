using System;
using UnityEngine;

namespace PirateKings.Input
{
    /// <summary>
    /// The game's input gate: callers take input locks (each limits input to an InputMode until it is
    /// given back) and mark modal objects (the only ones that take input while set).
    /// </summary>
    public interface ILegacyInputManager
    {
        event Action<SwipeDirection, float, float> OnSwipe;
        event Action<InputMode> OnInputChange;
        event Action<bool> OnModalChange;

        InputMode CurrentInputMode { get; }
        bool Enabled { get; set; }

        InputLockObject LockInput(InputLockRequest inputLockRequest);
        void UnlockInput(InputLockObject inputLockObject);
        void PrintInputLock();

        void SetModal(bool isUguiModal, params GameObject[] modal);
        void SetModal(params GameObject[] modal);
        void ClearModal();
        void SetRecursiveModal(params GameObject[] target);
        void AddToModal(GameObject newObject, bool isUguiModal = false);
        void RemoveFromModals(GameObject newObject, bool isUguiModal = false);
    }
}
