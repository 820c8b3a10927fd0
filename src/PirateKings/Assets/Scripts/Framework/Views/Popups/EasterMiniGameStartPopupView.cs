/*
 * Start popup for the mini game: Show activates it and switches the music to the minigame track,
 * Update spins the god rays each frame, and the button plays a click, starts the Hide animation
 * and raises ButtonClicked. Hide deactivates the object at once, which also stops any animation
 * still playing on it.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
	public class EasterMiniGameStartPopupView : MonoBehaviour
	{
		public event Action ButtonClicked;

		private const string HIDE_ANIMAITION = "Hide";
		
        [SerializeField]
        private Transform _godRaysTransform;
        [SerializeField]
        private int _godRaysSpinSpeed;
        [SerializeField]
        private Animator _animator;
		
		public void Update()
		{
			RotateGodRays();
		}
		
		public void Show()
		{
			gameObject.SetActive(true);
			AudioManager.Instance.ChangeMusicToMinigame();
		}

		public void OnButtonClicked()
		{
			AudioManager.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
			_animator.SetTrigger(HIDE_ANIMAITION);
			ButtonClicked.SafeInvoke();
		}
		
		public void Hide()
		{
			gameObject.SetActive(false);
		}

        private void RotateGodRays()
        {
            _godRaysTransform.Rotate(Vector3.forward * Time.deltaTime * _godRaysSpinSpeed);
        }
	}
}
