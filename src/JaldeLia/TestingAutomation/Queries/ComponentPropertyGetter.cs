/*
 * Reads a value from a game object by text names, for automation queries. GetComponentMemberValue
 * picks its target, which is the first component whose type name or full name matches, or the game
 * object itself when no name is given. It then follows the dot-separated member path one step at a
 * time through ReadMember. Any missing piece or null value along the way gives null.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace JaldeLia.TestingAutomation.Queries
{
    /// <summary>
    /// Reads a member (field or property, public or not; "a.b" for a member of a member) of a component of a game
    /// object, the component named by its type name; with no component name, of the game object itself.
    /// </summary>
    public class ComponentPropertyGetter
    {
        /// <summary>
        /// Static and non-public members are included, so private fields and static values can be
        /// read too.
        /// </summary>
        private const BindingFlags MEMBER_BINDING_FLAGS =
            BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public object GetComponentMemberValue(GameObject gameObject, string componentName, string memberName)
        {
            if (gameObject == null || string.IsNullOrEmpty(memberName))
            {
                return null;
            }

            // The cast to object lets both branches of the conditional share one type.
            object target = string.IsNullOrEmpty(componentName) ? gameObject : (object)FindComponent(gameObject, componentName);
            if (target == null)
            {
                return null;
            }

            // For example, "transform.position" reads the transform and then that transform's
            // position.
            foreach (string part in memberName.Split('.'))
            {
                target = ReadMember(target, part);
                if (target == null)
                {
                    return null;
                }
            }

            return target;
        }

        private static Component FindComponent(GameObject gameObject, string componentName)
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                // GetComponents can return null entries, and these are skipped.
                if (component == null)
                {
                    continue;
                }
                Type type = component.GetType();
                if (type.Name == componentName || type.FullName == componentName)
                {
                    return component;
                }
            }
            return null;
        }

        private static object ReadMember(object target, string memberName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // DeclaredOnly together with the walk up BaseType finds private members of base
                // classes, which a single lookup on the derived type would miss. At each level a
                // field wins over a property, and a more derived level wins over its base.
                FieldInfo field = type.GetField(memberName, MEMBER_BINDING_FLAGS | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(field.IsStatic ? null : target);
                }

                PropertyInfo property = type.GetProperty(memberName, MEMBER_BINDING_FLAGS | BindingFlags.DeclaredOnly);
                // Indexers and write-only properties are passed over.
                if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    return property.GetValue(property.GetGetMethod(true).IsStatic ? null : target, null);
                }
            }
            return null;
        }
    }
}
