using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The lock of the daily treasure chest: shows the days left until it opens by itself; when the chest is ready
/// the player breaks it with taps (HitsToBreak), which raises OnBrokeLock.
/// </summary>
public class Lock : MonoBehaviour, ITouchable
{
    public ParticleSystem LockParts;
    public Renderer LockCracksRenderer;
    [SerializeField] private TextMeshPro _daysLeftText;
    [SerializeField] private int _hitsToBreak = 3;

    private int _hits;

    public event Action OnBrokeLock;

    public int DaysLeft { get; private set; }

    public bool IsBreakable { get; set; }

    public void SetTreasureChestDaysLeft(int freeSlotSpinCount)
    {
        int needed = LoginResponseContainer.LoginResponse != null
            ? LoginResponseContainer.LoginResponse.Variables.slot_treasure_open_free_spin_amount
            : 0;
        DaysLeft = Mathf.Max(0, needed - freeSlotSpinCount);
        IsBreakable = DaysLeft == 0;

        if (_daysLeftText != null)
        {
            _daysLeftText.text = DaysLeft.ToString();
        }
    }

    public void Reset()
    {
        _hits = 0;
        var lockRenderer = GetComponent<Renderer>();
        if (lockRenderer != null) lockRenderer.enabled = true;
        if (LockCracksRenderer != null) LockCracksRenderer.enabled = false;
    }

    public void OnTouch()
    {
        if (!IsBreakable)
        {
            return;
        }

        _hits++;
        if (LockCracksRenderer != null)
        {
            LockCracksRenderer.enabled = true;
        }

        if (_hits == _hitsToBreak && OnBrokeLock != null)
        {
            OnBrokeLock();
        }
    }

    public void OnRelease()
    {
    }
}
