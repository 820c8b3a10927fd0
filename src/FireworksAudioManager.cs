using UnityEngine;

/// <summary>
/// The sounds of the fireworks effects: keeps their audio sources at the game's sound-effects volume.
/// </summary>
public class FireworksAudioManager : MonoBehaviour
{
    public AudioSource[] FireworksAudioSources = new AudioSource[0];

    private void Start()
    {
        UpdateVolume();
    }

    public void UpdateVolume()
    {
        float volume = AudioManager.Instance != null ? AudioManager.Instance.AudioVolume : 1f;

        foreach (AudioSource audioSource in FireworksAudioSources)
        {
            audioSource.volume = volume;
        }
    }
}
