using UnityEngine;

namespace JellyTools
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The object's path in the scene hierarchy: "Root/Parent/Object".
        /// </summary>
        public static string GetHierarchyString(this GameObject gameObject)
        {
            string path = gameObject.name;
            for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// Where the object is on the screen: a UI element's centre through its canvas, any other object's position
        /// through the main camera; null when there is no camera to see it.
        /// </summary>
        public static Vector3? FindScreenPosition(this GameObject gameObject)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                var corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                Vector3 centre = (corners[0] + corners[2]) * 0.5f;

                var canvas = rectTransform.GetComponentInParent<Canvas>();
                if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return centre;
                }
                Camera uiCamera = canvas != null && canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
                return uiCamera == null ? (Vector3?)null : uiCamera.WorldToScreenPoint(centre);
            }

            Camera camera = Camera.main;
            return camera == null ? (Vector3?)null : camera.WorldToScreenPoint(gameObject.transform.position);
        }
    }
}
