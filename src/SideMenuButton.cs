/*
 * Gives touch feedback and sends a delayed message. A touch tweens a value from 0 to 1, which
 * shrinks the sprite toward TargetScale and tints it toward PressedColor. A mouse-button release
 * then tweens it back. OnRelease sends Function to Receiver after ScaleTime, so the press
 * animation finishes first.
 */
using UnityEngine;

[RequireComponent(typeof(ValueToTween))]
public class SideMenuButton : MonoBehaviour, ITouchable
{
    public GameObject Receiver;
    public string Function;
    public float TargetScale = 0.9f;
    /// <summary>
    /// 50 times 0.001 is 0.05, the duration of each tween and the message delay.
    /// </summary>
    public float ScaleTime = 50 * 0.001f;
    public Color PressedColor = Color.white;

    private bool _isPressed;
    private tk2dSprite _sprite;
    private Vector3 _targetScaleVector;
    private ValueToTween _valueToTween;

    private void Start()
    {
        _sprite = GetComponent<tk2dSprite>();

        _valueToTween = GetComponent<ValueToTween>();
        _valueToTween.OnValueChanged += OnValueChanged;
        _valueToTween.OnTweenComplete += OnTweenComplete;

        _targetScaleVector = Vector3.one * TargetScale;
    }

    void OnValueChanged(float currentValue)
    {
        // With TargetScale 0.9, a tween value of 0.5 gives scale 0.95 and a colour halfway to
        // PressedColor.
        _sprite.scale = Vector3.Lerp(Vector3.one, _targetScaleVector, currentValue);
        _sprite.color = Color.Lerp(Color.white, PressedColor, currentValue);
    }

    void OnTweenComplete()
    {
    }

    private void Update()
    {
        // Any left mouse-button release ends the press, wherever the pointer is.
        if(_isPressed && Input.GetMouseButtonUp(0))
        {
            _isPressed = false;
            _valueToTween.Play(1.0f, 0.0f, ScaleTime);
        }
    }

    public void OnTouch()
    {
        _isPressed = true;
        _valueToTween.Play(0.0f, 1.0f, ScaleTime);
    }

    public void OnRelease()
    {
        // Defers the private SendMessage method by ScaleTime; a missing Receiver or an empty
        // Function sends nothing.
        Invoke("SendMessage", ScaleTime);
    }

    private void SendMessage()
    {
        if(Receiver != null && !string.IsNullOrEmpty(Function))
        {
            Receiver.SendMessage(Function);
        }
    }
}
