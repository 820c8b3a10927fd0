using System;
using UnityEngine;

/// <summary>
/// A slider of the legacy GUI (the sound and music volume sliders of the settings): a handle moved between two
/// local positions; reports its percent (0..1) whenever it changes. It sets the volume it stands for: it starts at the
/// audio manager's volume, and a touch moves it to the other end (off or full), the audio manager's volume with it.
/// </summary>
public class Slider : MonoBehaviour, ITouchable
{
    public enum VolumeType
    {
        Effects,
        Music
    }

    public Transform Handle;
    public Vector3 MinHandlePosition;
    public Vector3 MaxHandlePosition;
    public VolumeType Volume;

    public event Action<float> OnSliderPercentChange;

    private float _percent;

    public float Percent
    {
        get { return _percent; }
    }

    private void Start()
    {
        AudioManager audio = JellySingletonHolder<AudioManager, AudioManager>.Instance;
        SetPercent(Volume == VolumeType.Effects ? audio.AudioVolume : audio.MusicVolume);
    }

    public void OnTouch()
    {
        SetPercent(_percent > 0f ? 0f : 1f);

        AudioManager audio = JellySingletonHolder<AudioManager, AudioManager>.Instance;
        if (Volume == VolumeType.Effects)
        {
            audio.SetAudioVolume(_percent);
        }
        else
        {
            audio.SetMusicVolume(_percent);
        }
        Debugger.Log("Slider: " + Volume + " volume " + _percent);
    }

    public void SetPercent(float percent)
    {
        _percent = Mathf.Clamp01(percent);

        if (Handle != null)
        {
            Handle.localPosition = Vector3.Lerp(MinHandlePosition, MaxHandlePosition, _percent);
        }

        if (OnSliderPercentChange != null)
        {
            OnSliderPercentChange(_percent);
        }
    }
}
