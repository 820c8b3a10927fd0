/*
 * Lazily creates one hidden object that persists across scene loads and carries this component,
 * reached through HelperGameObject. Its Update raises OnUpdateFrame every frame. It raises
 * EverySecond once per accumulated second of unscaled time, so timeScale changes do not slow it
 * down.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace JellyTools.Utils
{
    /// <summary>
    /// A hidden object that lives through scene loads, for code that is not a MonoBehaviour:
    /// it runs coroutines, instantiates prefabs and reports every frame and every second.
    /// </summary>
    public class JBMonoHelper : MonoBehaviour
    {
        private const string HELPER_OBJECT_NAME = "JBMonoHelper";
        private const float SECOND = 1f;

        private static JBMonoHelper _helperGameObject;

        private float _secondTimer;

        public event Action OnUpdateFrame;

        public event Action EverySecond;

        public static JBMonoHelper HelperGameObject
        {
            get
            {
                // Unity's overloaded null check is also true for a destroyed helper, so a fresh
                // one is then created.
                if (_helperGameObject == null)
                {
                    GameObject helperObject = new GameObject(HELPER_OBJECT_NAME);
                    helperObject.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(helperObject);
                    _helperGameObject = helperObject.AddComponent<JBMonoHelper>();
                }

                return _helperGameObject;
            }
        }

        public UnityEngine.Object InstantiatePrefab(UnityEngine.Object prefab)
        {
            return Instantiate(prefab);
        }

        private void Update()
        {
            OnUpdateFrame.SafeInvoke();

            _secondTimer += Time.unscaledDeltaTime;
            if (_secondTimer >= SECOND)
            {
                // Subtracting keeps the leftover time: a 1.3-second frame fires once and carries
                // 0.3 s toward the next tick. A long frame still fires only once.
                _secondTimer -= SECOND;
                EverySecond.SafeInvoke();
            }
        }
    }
}
