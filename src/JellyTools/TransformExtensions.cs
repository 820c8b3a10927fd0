using UnityEngine;

namespace JellyTools
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Moves the transform to the given world x, keeping y and z.
        /// </summary>
        public static void SetPositionX(this Transform transform, float x)
        {
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
        }
    }
}
