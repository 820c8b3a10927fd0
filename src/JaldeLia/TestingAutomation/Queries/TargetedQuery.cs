/*
 * Runs an automation query against the live scene. It finds game objects either by a component's
 * type name or by an exact object name. For each object found it then reads the requested extra
 * data, using ComponentPropertyGetter on the object itself or on a child reached by path. It
 * returns one ExtendedQueryResult per object, with each value turned into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JaldeLia.TestingAutomation.Queries.Extended;
using UnityEngine;

namespace JaldeLia.TestingAutomation.Queries
{
    /// <summary>
    /// Finds every object that has a component of a given type, or that has a given name, and reads the requested
    /// extra data from each.
    /// </summary>
    public class TargetedQuery
    {
        private readonly ComponentPropertyGetter _propertyGetter = new ComponentPropertyGetter();

        public ExtendedQueryResult[] GetResultsForMultipleObjectsByType(string typeName, List<ExtraDataRequest> extraDataRequests)
        {
            var found = new List<GameObject>();
            // FindObjectsOfType returns components on active objects only, so inactive objects are
            // never found.
            foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                Type type = component.GetType();
                // The Contains check keeps an object that has several matching components from
                // appearing more than once.
                if ((type.Name == typeName || type.FullName == typeName) && !found.Contains(component.gameObject))
                {
                    found.Add(component.gameObject);
                }
            }
            return BuildResults(found, extraDataRequests);
        }

        public ExtendedQueryResult[] GetResultsForMultipleObjectsByName(string name, List<ExtraDataRequest> extraDataRequests)
        {
            var found = new List<GameObject>();
            // Each game object has exactly one Transform, so walking transforms visits every
            // active object once.
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (transform.gameObject.name == name)
                {
                    found.Add(transform.gameObject);
                }
            }
            return BuildResults(found, extraDataRequests);
        }

        private ExtendedQueryResult[] BuildResults(List<GameObject> gameObjects, List<ExtraDataRequest> extraDataRequests)
        {
            var results = new ExtendedQueryResult[gameObjects.Count];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                // Results come out in the same order as the objects were found.
                results[i] = new ExtendedQueryResult(gameObjects[i], ReadExtraData(gameObjects[i], extraDataRequests));
            }
            return results;
        }

        private Dictionary<string, string> ReadExtraData(GameObject gameObject, List<ExtraDataRequest> extraDataRequests)
        {
            var data = new Dictionary<string, string>();
            foreach (ExtraDataRequest request in extraDataRequests)
            {
                GameObject target = gameObject;
                if (!string.IsNullOrEmpty(request.ChildPath))
                {
                    // The child path is relative to this object's transform, for example
                    // "Panel/Label".
                    Transform child = gameObject.transform.Find(request.ChildPath);
                    if (child == null)
                    {
                        // A missing child leaves that request's key out of the data; it is not an
                        // error.
                        continue;
                    }
                    target = child.gameObject;
                }

                object value = _propertyGetter.GetComponentMemberValue(target, request.ComponentName, request.MemberName);
                if (value != null)
                {
                    // A null value also leaves its key out, and a request whose key repeats an
                    // earlier one overwrites it.
                    data[request.Key] = ToText(value);
                }
            }
            return data;
        }

        private static string ToText(object value)
        {
            // A Text component is reported by its displayed text, not by its type name.
            var text = value as UnityEngine.UI.Text;
            if (text != null)
            {
                return text.text;
            }

            var collection = value as ICollection;
            if (collection != null && !(value is string))
            {
                var items = new List<string>();
                foreach (object item in collection)
                {
                    // Items are joined with commas and a null item becomes an empty string, so {1,
                    // null, 3} gives "1,,3".
                    items.Add(item == null ? string.Empty : item.ToString());
                }
                return string.Join(",", items.ToArray());
            }

            return value.ToString();
        }
    }
}
