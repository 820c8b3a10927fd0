/*
 * Plays the Easter mini-game monkey's bounce, enter and exit sounds through AudioManager, one
 * public method with no parameters per sound.
 */
using UnityEngine;

public class MonkeyView : MonoBehaviour
{
    public void PlayBounceSound()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameMonkeyBouncesBomb);
    }

    public void PlayExitSound()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameMonkeyExits);
    }

    public void PlayEnterSound()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameMonkeyEnters);
    }
}
