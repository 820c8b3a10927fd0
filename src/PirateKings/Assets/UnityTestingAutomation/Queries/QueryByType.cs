/*
 * Resolves a path of member names by reflection. The first entry names a type, and each later
 * entry names a field or property read from the value before it. The last value reached is
 * returned. Members are looked up whether public or not and whether static or instance.
 */
using System;
using System.Linq;
using System.Reflection;


namespace PirateKings.Assets.UnityTestingAutomation.Queries {
    public class QueryByType {
        private const BindingFlags BINDING_FLAGS_FIELD
            = BindingFlags.Instance
              | BindingFlags.Static
              | BindingFlags.NonPublic
              | BindingFlags.Public;

        public QueryByType () {
        }

        public object QueryObjectsByType (string[] path) {
            // Needs a type name plus at least one member name. With a single entry, or a null
            // path, the result is null.
            if (path == null || path.Length <= 1) {
                return null;
            }
            var gameObjectResults = GetChildOfRootObjectValue(path);
            return gameObjectResults;
        }

        /// <summary>
        /// Each step uses one segment and recurses on the rest. For {T, A, B}, it reads A on type T
        /// with no instance, then reads B on the runtime type of A's value, then stops when one
        /// segment is left. The first step only resolves static members.
        /// </summary>
        private static object GetChildOfRootObjectValue (string[] path, object rootObject = null) {
            if (path.Length < 2) {
                return rootObject;
            }
            var rootObjectType = rootObject == null
                ? Type.GetType(path[0]) // For Static classes
                : rootObject.GetType();
            if (rootObjectType == null) {
                return null;
            }
            // A field takes priority over a property. A field that exists but holds null also
            // falls through to the property lookup.
            var value = GetFieldValue(path[1], rootObjectType, rootObject)
                        ?? GetPropertyValue(path[1], rootObjectType, rootObject);
            return GetChildOfRootObjectValue(path.Skip(1).ToArray(), value);
        }

        private static object GetFieldValue (string fieldName,
            Type rootObjectType,
            object rootObject = null) {
            var fieldInfo = rootObjectType.GetField(fieldName, BINDING_FLAGS_FIELD);
            if (fieldInfo == null) {
                return null;
            }
            // rootObject is null on the first step, which is how static members are read.
            var fieldValue = fieldInfo.GetValue(rootObject);
            return fieldValue;
        }

        private static object GetPropertyValue (string propertyName,
            Type rootObjectType,
            object rootObject = null) {
            var propertyInfo = rootObjectType.GetProperty(propertyName, BINDING_FLAGS_FIELD);
            if (propertyInfo == null) {
                return null;
            }
            var propertyValue = propertyInfo.GetValue(rootObject, null);
            return propertyValue;
        }
    }
}
