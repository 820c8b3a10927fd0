using JellyTools;
using UnityEngine;

/// <summary>
/// The daily bonus slot machine: the player inserts one of his slot coins (tapping a coin of the stack), then pulls
/// the lever. Keeps the player's slot coins, the inserted coin and the cabinet's lever button.
/// </summary>
public class SlotMachine : JellySingleton<SlotMachine, SlotMachine>
{
    #region Serialized

    public CoinStacks CoinStacks;
    [SerializeField] private GameObject _spinButton;
    [SerializeField] private Transform _cabinet;
    [SerializeField] private Vector3 _movedOffset = new Vector3(0f, -10f, 0f);

    #endregion

    #region Members

    private Coin _insertedCoin;
    private Vector3 _cabinetStartPosition;
    private bool _isMoved;
    private bool _isStackSet;

    #endregion

    #region Properties

    public int CoinCount { get; private set; }

    public bool IsSpinning { get; private set; }

    #endregion

    #region JellySingleton

    public override void Init()
    {
        JellyServiceLocator.GameplayEventBus.OnLoggedIn += OnLoggedIn;
        TransitionManager.Instance.OnTransitionEnd += OnTransitionEnd;

        if (_cabinet != null)
        {
            _cabinetStartPosition = _cabinet.localPosition;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        JellyServiceLocator.GameplayEventBus.OnLoggedIn -= OnLoggedIn;
        if (TransitionManager.Instance != null)
        {
            TransitionManager.Instance.OnTransitionEnd -= OnTransitionEnd;
        }
    }

    #endregion

    #region Public

    public void SetCoins(int coinCount)
    {
        CoinCount = Mathf.Max(0, coinCount);
        ShowAndUpdateButton();
    }

    public void AddCoins(int amount)
    {
        CoinCount += amount;
        Debugger.Log("SlotMachine coins added: " + amount + ", now " + CoinCount);

        if (CoinStacks != null && amount > 0)
        {
            StartCoroutine(CoinStacks.AddCoins(amount));
        }
        else
        {
            ShowAndUpdateButton();
        }
    }

    public bool TryInsertCoin(Coin coin)
    {
        if (IsSpinning || _insertedCoin != null || CoinCount <= 0)
        {
            return false;
        }

        _insertedCoin = coin;
        Debugger.Log("SlotMachine coin inserted, coins: " + CoinCount);
        return true;
    }

    public void PlayInsertCoinSound()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.DailySlotInsertCoin);
        ShowAndUpdateButton();
    }

    // The lever can be pulled when a coin is in the machine
    public void ShowAndUpdateButton()
    {
        if (_spinButton != null)
        {
            _spinButton.SetActive(_insertedCoin != null && !IsSpinning);
        }
    }

    // Moves the cabinet out of the way (the treasure chest zoom) and back
    public void Move(bool moveAway)
    {
        _isMoved = moveAway;
        if (_cabinet != null)
        {
            _cabinet.localPosition = moveAway ? _cabinetStartPosition + _movedOffset : _cabinetStartPosition;
        }
    }

    // Button handler: the lever pulled with a coin inserted spins the slot machine on the server
    public void OnSpinButtonClick()
    {
        if (StartSpin())
        {
            JellyServiceLocator.CkmClient.SlotSpin(EndSpin);
        }
    }

    /// <summary>
    /// The lever was pulled with a coin inserted: the coin is spent.
    /// </summary>
    public bool StartSpin()
    {
        if (IsSpinning || _insertedCoin == null)
        {
            return false;
        }

        IsSpinning = true;
        CoinCount--;
        if (CoinStacks != null)
        {
            CoinStacks.DestroyCoin(_insertedCoin);
        }

        _insertedCoin = null;
        ShowAndUpdateButton();
        return true;
    }

    /// <summary>
    /// The server's answer to the slot spin.
    /// </summary>
    public void EndSpin(SlotSpinResponse response)
    {
        IsSpinning = false;
        if (response != null && response.IsValid)
        {
            CoinCount = response.SlotSpinTokens;
            Debugger.Log("SlotMachine won " + response.WonAmount + ", coins: " + CoinCount + ", free slot spins: " + response.FreeSlotSpinsCount);
            TreasureChest.Instance.UpdateTreasureChestState(response.FreeSlotSpinsCount);
            GUIManager.Instance.UpdateCash(response.PlayerState.Cash, true, true);
        }

        ShowAndUpdateButton();
    }

    #endregion

    #region Private

    // The coins can be tapped on the slot machine's screen only
    private void OnTransitionEnd(TransitionManager.TransitionState state)
    {
        if (CoinStacks != null)
        {
            CoinStacks.Usable = state == TransitionManager.TransitionState.SlotMachine;
        }
    }

    // The login tells the player's slot coins: the stack shows them (a login again rebuilds it)
    private void OnLoggedIn(LoginResponse response)
    {
        SetCoins(response.SlotSpinTokens);
        if (CoinStacks == null)
        {
            return;
        }

        while (_isStackSet && CoinStacks.HasCoins())
        {
            CoinStacks.DestroyCoin(CoinStacks.GetTopCoin());
        }

        CoinStacks.SetStartingCoins(CoinCount);
        _isStackSet = true;
    }

    #endregion
}
