// Stand-in for Unity's object cloning (Unity engine), behind Object.Instantiate: a copy of the
// whole object tree and of each component's serialized fields (public ones and [SerializeField]
// ones of serializable types; every field of the stand-ins' own components), with references to
// objects inside the tree pointing at the clone's own objects. Awake / OnEnable run once the
// whole clone is in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                Engine.ScriptableObjectCreated(copy);
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }

            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            else
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            if (clone.activeInHierarchy)
            {
                Engine.HierarchyActivationChanged(clone, true);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            if (!source.activeSelf)
            {
                clone.SetActive(false);
            }
            map[source] = clone;
            Transform from = source.transform;
            Transform to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[from] = to;

            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachComponent(copy);
                if (copy is MonoBehaviour behaviour)
                {
                    Engine.TrackBehaviour(behaviour);
                }
                map[component] = copy;
            }
            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(to, false);
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (field.IsInitOnly && !standIn)
                    {
                        continue;
                    }
                    if (standIn ? IsEngineState(field) : IsSerialized(field))
                    {
                        field.SetValue(target, CloneValue(field.GetValue(source), map, 0));
                    }
                }
            }
        }

        private static bool IsEngineState(FieldInfo field)
        {
            Type declaring = field.DeclaringType;
            return declaring != typeof(MonoBehaviour) && !field.IsInitOnly;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(type.GetGenericArguments()[0]);
            }
            // Any struct counts as serializable here and is copied whole; Unity serializes a
            // custom struct only when it carries [Serializable], its built-in structs such as
            // Vector3 aside.
            if (type.IsValueType)
            {
                return true;
            }
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace != "System" && type.Namespace?.StartsWith("System.") != true;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null reference stays null in the clone; Unity's serializer has no null for a field
            // of a [Serializable] class and gives the clone a new default instance instead.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object unityObject)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            if (depth > 10)
            {
                return null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!IsSerializableType(value.GetType()) && !DerivesFromSerializable(value.GetType()))
            {
                return value;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyPlainFields(value, instance, map, depth);
            return instance;
        }

        // An element of a class derived from a [Serializable] class (e.g. a behaviour tree's node)
        // is copied as its own runtime type.
        internal static bool DerivesFromSerializable(Type type)
        {
            // Unity, without [SerializeReference], serializes such an element as the field's
            // declared type, so this keeps more of the element than Unity does.
            for (Type t = type.BaseType; t != null && t.Namespace?.StartsWith("System") != true; t = t.BaseType)
            {
                if (t.IsDefined(typeof(SerializableAttribute), false))
                {
                    return true;
                }
            }
            return false;
        }

        private static void CopyPlainFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (!field.IsInitOnly && (standIn || IsSerialized(field)))
                    {
                        field.SetValue(target, CloneValue(field.GetValue(source), map, depth + 1));
                    }
                }
            }
        }
    }
}
