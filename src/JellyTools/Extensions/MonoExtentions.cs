using UnityEngine;

namespace JellyTools.Extensions
{
    public static class MonoExtentions
    {
        /// <summary>
        /// False once the behaviour was destroyed (or never existed).
        /// </summary>
        public static bool IsAlive(this MonoBehaviour target)
        {
            return target != null;
        }
    }
}
