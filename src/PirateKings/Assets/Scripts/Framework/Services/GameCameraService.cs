/*
 * Maps each GameCameraType to one of four cameras supplied at construction, then uses that camera
 * for screen and world conversions or to switch its GameObject on or off. World, Gui and TkGui
 * pick their own cameras, and every other value falls through to the fx camera. EnableCameras and
 * DisableCameras share SetCamerasState, which applies one active state to each listed camera.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Services
{
	public class GameCameraService : IGameCameraService
	{
		private readonly Camera _worldCamera;
		private readonly Camera _guiCamera;
		private readonly Camera _tkCamera;
		private readonly Camera _fxCamera;

		public GameCameraService(Camera worldCamera, Camera guiCamera, Camera tkCamera, Camera fxCamera)
		{
			_worldCamera = worldCamera;
			_guiCamera = guiCamera;
			_tkCamera = tkCamera;
			_fxCamera = fxCamera;
		}

		// IGameCameraService.

		public Vector2 WorldToScreen(Vector3 worldPosition, GameCameraType camera)
		{
			Camera cam = GetCameraOfType(camera);
			Vector3 v3 = cam.WorldToScreenPoint(worldPosition);
			// The depth that WorldToScreenPoint returns in z is dropped.
			return new Vector2(v3.x, v3.y);
		}

		public Vector3 ScreenToWorld(Vector2 screenPosition, GameCameraType camera)
		{
			Camera cam = GetCameraOfType(camera);
			// z is left at 0, and Unity reads z as the distance from the camera.
			Vector3 v3 = new Vector3(screenPosition.x, screenPosition.y);
			return cam.ScreenToWorldPoint(v3);
		}

		public void EnableCameras(GameCameraType[] cameraTypes)
		{
			SetCamerasState(cameraTypes, true);
		}

		public void DisableCameras(GameCameraType[] cameraTypes)
		{
			SetCamerasState(cameraTypes, false);
		}

		// Implementation.

		private Camera GetCameraOfType(GameCameraType cameraType)
		{
			switch (cameraType)
			{
				case GameCameraType.World:
					return _worldCamera;
				case GameCameraType.Gui:
					return _guiCamera;
				case GameCameraType.TkGui:
					return _tkCamera;
				default:
					// Covers the fx type and any value not matched above.
					return _fxCamera;
			}
		}

		private void SetCamerasState(GameCameraType[] cameraTypes, bool isEnabled)
		{
			// An empty array returns at once; a null array throws on Length.
			if (cameraTypes.Length == 0)
			{
				return;
			}

			foreach (GameCameraType cameraType in cameraTypes)
			{
				Camera cam = GetCameraOfType(cameraType);
				// SetActive switches the whole camera GameObject.
				cam.gameObject.SetActive(isEnabled);
			}
		}
	}
}
