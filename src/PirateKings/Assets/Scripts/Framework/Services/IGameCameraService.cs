using PirateKings.Framework.DataTypes;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Services
{
    /// <summary>
    /// The game screen's cameras (world, GUI, tk2d GUI, FX): converts points between screen and world and turns cameras on and off.
    /// </summary>
    public interface IGameCameraService
    {
        Vector2 WorldToScreen(Vector3 worldPosition, GameCameraType camera);

        Vector3 ScreenToWorld(Vector2 screenPosition, GameCameraType camera);

        void EnableCameras(GameCameraType[] cameraTypes);

        void DisableCameras(GameCameraType[] cameraTypes);
    }
}
