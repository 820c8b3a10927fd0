/// <summary>
/// Top-right HUD menu singleton that owns the store button, the cash bar and a shield display. Init
/// caches the cash bar's top position and a centered variant, and looks up the shield display's
/// scale and rotate tweens; it does nothing until GameManager reports it is initialised.
/// UpdateVisual shows or hides the shield and moves the cash bar to match. Bump and Shake play a
/// short tween and then a return tween, chained through the tween's completion handler.
/// </summary>
public class TopRightMenu : JellySingleton<TopRightMenu, TopRightMenu>
{
    public UnityEngine.GameObject ShieldDisplay;
    public tk2dSprite BuyBtnBG;
    public TopBarStoreButton BuyBtn;
    public TopBarCash CashTextBar;
    public float CenterCashBarY;
    public UnityEngine.Vector3 BumpScale;
    public UnityEngine.Vector3 ShakeRotation; 
    
    private UnityEngine.Transform _transform;
    private UnityEngine.Vector3 _topCashTextPos;
    private UnityEngine.Vector3 _centerCashTextPos;
    
    private ScaleTween _shieldDisplayScaleTween;
    private RotateTween _shieldDisplayRotateTween;
    private UnityEngine.Vector3 _initialScale;
    private UnityEngine.Vector3 _initialRotation;

    public override void Init()
    {
        // If this returns early, the cached positions and tweens stay unset, and Bump, Shake and
        // UpdateVisual depend on them.
        if (!GameManager.Instance.IsInit)
        {
            return;
        }
        
        _transform = transform;
        
        _topCashTextPos = CashTextBar.transform.localPosition;
        // The centered position keeps the top position's x and z and takes y from CenterCashBarY.
        _centerCashTextPos = _topCashTextPos;
        _centerCashTextPos.y = CenterCashBarY;

        _shieldDisplayScaleTween = ShieldDisplay.GetComponent<ScaleTween>();
        // Bump and Shake return the shield display to this scale and to the rotation cached below,
        // and both values are read from this menu's own transform.
        _initialScale = _transform.localScale;

        _shieldDisplayRotateTween = ShieldDisplay.GetComponent<RotateTween>();
        _initialRotation = _transform.localEulerAngles;
    }

    public void SetBuyButtonActive(bool isActive)
    {
        BuyBtn.SetState(isActive);
    }

    public void HideBuyBtn()
    {
        BuyBtn.gameObject.SetActive(false);
        BuyBtnBG.gameObject.SetActive(false);
    }
    
    public void ShowBuyBtn()
    {
        BuyBtn.gameObject.SetActive(true);
        BuyBtnBG.gameObject.SetActive(true);
    }

    public void UpdateBuyBtnVisualState(TopBarStoreButtonState state)
    {
        BuyBtn.UpdateVisualState(state);
    }

    private void HideShieldDisplay()
    {
        ShieldDisplay.SetActive(false);
        // Without the shield, the cash bar moves to the centered position; showing the shield puts
        // it back at the top position.
        CashTextBar.transform.localPosition = _centerCashTextPos;
    }

    private void ShowShieldDisplay()
    {
        ShieldDisplay.SetActive(true);
        CashTextBar.transform.localPosition = _topCashTextPos;
    }

    public void Bump()
    {
        // Scales to BumpScale in 0.1 s; the completion handler then scales back.
        _shieldDisplayScaleTween.OnTweenComplete = OnScaleTweenComplete;
        _shieldDisplayScaleTween.Play(BumpScale, 0.1f);
    }

    private void OnScaleTweenComplete()
    {
        // The handler is cleared before the return tween, so finishing that tween does not start
        // another bump.
        _shieldDisplayScaleTween.OnTweenComplete = null;
        _shieldDisplayScaleTween.Play(_initialScale, 0.1f);
    }

    public void Shake()
    {
        // Rotates to ShakeRotation in 0.05 s, then the handler springs back over 0.3 s with an
        // elastic ease.
        _shieldDisplayRotateTween.OnTweenComplete = OnRotateTweenComplete;

        _shieldDisplayRotateTween.Play(ShakeRotation, 0.05f);
    }

    private void OnRotateTweenComplete()
    {
        _shieldDisplayRotateTween.OnTweenComplete = null;
        _shieldDisplayRotateTween.Play(_initialRotation, 0.3f, Easing.EaseType.EaseOutElastic);
    }

    public void UpdateVisual(bool showShieldDisplay)
    {
        if (showShieldDisplay)
        {
            ShowShieldDisplay();
        }
        else
        {
            HideShieldDisplay();
        }

        // The buy button and its background are hidden whichever way the shield is set.
        HideBuyBtn();
    }
}
