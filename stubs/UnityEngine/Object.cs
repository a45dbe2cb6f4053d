// Stand-in for the Unity engine's Object: the base of everything in a scene. A destroyed object
// counts as null for ==, != and if (obj), as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the GameObject's whole hierarchy; fields that point inside it point at the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject passes this cast, so a component throws InvalidCastException here.
            // Unity's Instantiate also copies a component along with its GameObject and returns
            // the copied component.
            GameObject copy = Copy((GameObject)original, null, map);
            foreach (Object target in map.Values)
            {
                if (target is Component component && !(component is Transform))
                {
                    Remap(component, map);
                }
            }
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            if (!Engine.loading && copy.activeSelf)
            {
                Engine.Notify(copy, true);
            }
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    // MemberwiseClone copies every field, private and unserialized ones too, while
                    // Unity's copy carries over only serialized fields.
                    var clone = (Component)component.MemberwiseClone();
                    if (clone is MonoBehaviour behaviour)
                    {
                        behaviour.awoken = behaviour.started = false;
                    }
                    copy.components.Add(clone);
                    map[component] = clone;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(fields))
                {
                    object value = field.GetValue(component);
                    if (value is Object reference && map.TryGetValue(reference, out Object copy))
                    {
                        field.SetValue(component, copy);
                    }
                    else if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) is Object element && map.TryGetValue(element, out copy))
                            {
                                array.SetValue(copy, i);
                            }
                        }
                        field.SetValue(component, array);
                    }
                }
            }
        }

        /// <summary>
        /// The object and its children leave the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are accepted here, and a component throws InvalidCastException,
            // while Unity's Destroy removes just that component.
            Engine.doomed.Add((GameObject)obj);
        }

        /// <summary>
        /// The first live active one, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
