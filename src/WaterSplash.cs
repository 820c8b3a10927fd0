using UnityEngine;

/// <summary>
/// The splash of a cannon ball falling into the sea.
/// </summary>
public class WaterSplash : JellySingleton<WaterSplash, WaterSplash>
{
    [SerializeField] private ParticleSystem _splash;

    public void Play(Vector3 position)
    {
        transform.position = position;
        if (_splash != null)
        {
            _splash.Play();
        }

        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.AttackBoom);
    }
}
