/*
 * Shows each mute indicator when its volume is exactly zero. Start subscribes to both sliders and
 * applies the AudioManager's current music and effects volumes once, so the indicators match from
 * the start.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
	[SerializeField]
	private GameObject _sFXMuted;
	
	[SerializeField]
	private GameObject _musicMuted;
	
	[SerializeField]
	private Slider _effectsVolumeSlider;
	
	[SerializeField]
	private Slider _musicVolumeSlider;
	
	private void Start()
	{
		_effectsVolumeSlider.OnSliderPercentChange += OnSFXChange;
		_musicVolumeSlider.OnSliderPercentChange += OnMusicChange;
		OnMusicChange(JellySingletonHolder<AudioManager, AudioManager>.Instance.MusicVolume);
		OnSFXChange(JellySingletonHolder<AudioManager, AudioManager>.Instance.AudioVolume);
	}
	
	private void OnMusicChange(float f)
	{
		// Only an exact zero counts as muted; any small positive value hides the indicator.
		_musicMuted.SetActive(f == 0 ? true : false);
	}

	private void OnSFXChange(float f)
	{
		_sFXMuted.SetActive(f == 0 ? true : false);
	}
}
