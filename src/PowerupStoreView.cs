/*
 * Fills the store container with one item per timed powerup and closes by clearing the animator's
 * "IsOpen" flag and playing a sound. The close is reported to the base popup only from
 * OnCloseAnimationComplete.
 */
using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Framework.Views;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PowerupStoreView : BasePopupView
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Transform _powerupsContainer;

    [SerializeField]
    private PowerupStoreItemView _powerupStoreItemPrefab;

    public void Close()
    {
        _animator.SetBool("IsOpen", false);
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.PowerUpStoreClose);
    }

    public void OnCloseAnimationComplete()
    {
        ReportCloseClicked();
    }

    public void SetPowerups(List<PowerupBase> powerups)
    {
        // Sorts the caller's list in place with the default comparer; entries that are not
        // TimedPowerup get no store item.
        powerups.Sort();
        foreach (var powerup in powerups)
        {
            var powerupEntity = powerup as TimedPowerup;
            if (powerupEntity != null)
            {
                var storeItem = Instantiate(_powerupStoreItemPrefab);
                storeItem.PowerupType = powerup.Type;
                storeItem.transform.SetParent(_powerupsContainer, false);  
            }
        }        
    }
}
