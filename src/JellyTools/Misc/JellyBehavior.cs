/*
 * MonoBehaviour base class that adds helpers for delayed calls by delegate and for finding
 * components through interfaces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace JellyTools.Misc
{
    public class JellyBehavior : MonoBehaviour
    {
        public void Invoke(Action action, float time)
        {
            // Only the method name is passed on. Unity's Invoke calls a method with that name on
            // this component, so the delegate's target object is not used.
            Invoke(action.Method.Name, time);
        }

        public TInterface GetInterfaceComponent<TInterface>() where TInterface : class
        {
            return GetComponent(typeof(TInterface)) as TInterface;
        }

        public static List<TInterface> FindObjectsOfInterface<TInterface>() where TInterface : class
        {
            // Scans every active MonoBehaviour in the loaded scenes, so its cost grows with their
            // number, and keeps those that implement the interface.
            var monoBehaviours = FindObjectsOfType(typeof(MonoBehaviour));
            var objectsOfInterface = new List<TInterface>();

            for (int i = 0; i < monoBehaviours.Length; i++)
            {
                var foundObject = monoBehaviours[i] as TInterface;

                if (foundObject != null)
                    objectsOfInterface.Add(foundObject);
            }
            return objectsOfInterface;
        }
    }
}
