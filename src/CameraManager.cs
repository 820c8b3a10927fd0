using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game world camera and the GUI camera: converts world points to GUI points (where the GUI draws over the
/// world), and zooms the world camera on the daily treasure chest and back.
/// </summary>
public class CameraManager : JellySingleton<CameraManager, CameraManager>
{
    public Camera WorldCamera;
    public Camera GuiCamera;
    public Transform ChestZoomPosition;
    public float ChestZoomOrthographicSize = 3f;
    public float ZoomTime = 0.6f;
    public Easing.EaseType ZoomEase = Easing.EaseType.EaseInOutQuad;

    private Vector3 _restPosition;
    private float _restOrthographicSize;
    private bool _isZoomedOnChest;

    /// <summary>
    /// The point of the GUI (as seen by the GUI camera) that covers the given world point.
    /// </summary>
    public static Vector3 WorldPointToGUIPoint(Vector3 worldPoint)
    {
        CameraManager cameraManager = JellySingletonHolder<CameraManager, CameraManager>.Instance;
        if (cameraManager == null || cameraManager.WorldCamera == null || cameraManager.GuiCamera == null)
        {
            return worldPoint;
        }

        Vector3 screenPoint = cameraManager.WorldCamera.WorldToScreenPoint(worldPoint);
        Vector3 guiPoint = cameraManager.GuiCamera.ScreenToWorldPoint(screenPoint);
        guiPoint.z = cameraManager.GuiCamera.transform.position.z + cameraManager.GuiCamera.nearClipPlane + 1f;
        return guiPoint;
    }

    /// <summary>
    /// Zooms the world camera on the treasure chest, or back out to where it was, then calls onComplete.
    /// </summary>
    public IEnumerator ZoomOnChest(bool zoomOut, Action onComplete)
    {
        Transform cameraTransform = WorldCamera.transform;

        if (!zoomOut && !_isZoomedOnChest)
        {
            _restPosition = cameraTransform.position;
            _restOrthographicSize = WorldCamera.orthographicSize;
        }

        Vector3 fromPosition = cameraTransform.position;
        float fromSize = WorldCamera.orthographicSize;
        Vector3 toPosition = zoomOut ? _restPosition : ChestZoomPosition.position;
        float toSize = zoomOut ? _restOrthographicSize : ChestZoomOrthographicSize;

        float elapsed = 0f;
        while (elapsed < ZoomTime)
        {
            elapsed += Time.deltaTime;
            float progress = Easing.Ease(ZoomEase, elapsed / ZoomTime);
            cameraTransform.position = Vector3.LerpUnclamped(fromPosition, toPosition, progress);
            WorldCamera.orthographicSize = fromSize + (toSize - fromSize) * progress;
            yield return null;
        }

        cameraTransform.position = toPosition;
        WorldCamera.orthographicSize = toSize;
        _isZoomedOnChest = !zoomOut;

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
