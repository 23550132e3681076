// Stand-in for Unity's prefab and asset files (Unity engine), behind Resources.Load: they are JSON.
//
// <path>.prefab, a GameObject tree:
//   { "name": "CityWindow",                 optional, default: the file name
//     "active": true, "tag": "Untagged", "layer": 0,                       optional
//     "position": [x,y,z], "rotation": [x,y,z] (euler), "scale": [x,y,z], optional, local
//     "sizeDelta": [w,h],                                                  optional (RectTransform)
//     "components": [ { "type": "UICityWindowView", "enabled": true, "fields": { ... } } ],
//     "children": [ { "name": "Top", ... } ] }
//   type: a class by its full name (UnityEngine.UI.Image) or its name when that is unambiguous
//   (game classes are in the global namespace). "Transform"/"RectTransform" is the object's own.
//   fields: serialized fields by their C# name (public or [SerializeField], base classes included;
//   on a stand-in type also its public settable properties). Values:
//   - numbers, strings, bools; enums by member name or number; Vector2/Vector3/Color as [x,y(,z)],
//     [r,g,b(,a)], Quaternion as euler [x,y,z]; arrays and List<T> as arrays; [Serializable] classes
//     as objects of their fields, {"$type": "Class", ...} for an element of a derived class;
//   - {"$ref": "A/B"}: the object at that path of names from the prefab root ("" = the root); the
//     field's type picks the GameObject, its Transform or its first component of that type;
//   - {"$asset": "modules/audio.manager"}: another Resources asset (a prefab gives its template for
//     GameObject/Object fields, else that component on its root);
//   - an AudioClip or AnimationClip field as a number: a blank clip that long in seconds ("targetAudioClip": 1.5);
//   - a UnityEvent (Button.onClick, Toggle.onValueChanged): [{"target": "A/B", "component": "Class",
//     "method": "Name", "argument": 1}], target a path like $ref (no component: the GameObject),
//     argument a number, string or bool, or null (none; a Toggle's new value for a bool method).
//   Unset serialized fields are filled as Unity's deserializer does: lists/arrays empty, strings "",
//   [Serializable] classes constructed, and engine/art components (UnityEngine, UnityEngine.UI, TMPro:
//   Image, TMP_Text, Camera, Animator, Transform...) by a blank child object named after the field
//   carrying that component (TMP_Text: TextMeshPro) — missing art is a blank placeholder.
//   The template is outside the scene (no messages, not found by FindObjectOfType, kept across
//   scene loads); Object.Instantiate clones it into the scene.
//   An Animator lists its states (Components.cs; the engine steps them each frame after Update):
//     {"type": "UnityEngine.Animator", "fields": {"states": [{"name": "Running", "bool": "Running"},
//       {"name": "Jump", "trigger": "Jump", "length": 0.4, "behaviours": ["UnitJumpAnimationBehaviour"]}]}}
//   trigger: the trigger parameter that enters the state; bool: the bool parameter that keeps it (true
//   enters it when in no state); length: seconds until it ends by itself (0: never); behaviours: the
//   StateMachineBehaviour classes that each animator instance makes its own of.
//   A 2D trigger box: {"type": "UnityEngine.Collider2D", "fields": {"size": [w, h], "isTrigger": true}}
//   (centred on its object, scaled by its scale; Engine.cs sends the trigger messages).
//
// <path>.asset, a ScriptableObject: { "type": "NSLocalizationSettings", "fields": { ... } } with the
// same values except $ref; created, its fields set, then sent Awake and OnEnable.
//
// Mistakes (unknown type, field or path) are logged as errors and skipped. JSON comments are allowed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabReader
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static Dictionary<string, Type> typesByName;
        private static int assemblyCount;

        private sealed class Context
        {
            public string path;
            public GameObject root;
        }

        #region files

        public static GameObject ReadPrefab(string path, string json)
        {
            var context = new Context { path = path };
            var components = new List<KeyValuePair<Component, JObject>>();
            try
            {
                context.root = Build(JObject.Parse(json), null, System.IO.Path.GetFileName(path), components, context);
                Resources.Remember(path, context.root);
                foreach (KeyValuePair<Component, JObject> entry in components)
                {
                    SetFields(entry.Key, entry.Value, context);
                }
                foreach (KeyValuePair<Component, JObject> entry in components)
                {
                    FillUnset(entry.Key, entry.Key.gameObject, 0);
                }
            }
            catch (Exception e)
            {
                Error(context, e.Message);
            }
            return context.root;
        }

        public static ScriptableObject ReadAsset(string path, string json)
        {
            var context = new Context { path = path };
            try
            {
                JObject data = JObject.Parse(json);
                Type type = FindType((string)data["type"]);
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    Error(context, "no ScriptableObject type " + data["type"]);
                    return null;
                }
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = System.IO.Path.GetFileName(path);
                Resources.Remember(path, asset);
                SetFields(asset, data["fields"] as JObject, context);
                FillUnset(asset, null, 0);
                Engine.ScriptableObjectCreated(asset);
                return asset;
            }
            catch (Exception e)
            {
                Error(context, e.Message);
                return null;
            }
        }

        private static GameObject Build(JObject node, Transform parent, string defaultName, List<KeyValuePair<Component, JObject>> components, Context context)
        {
            var go = new GameObject((string)node["name"] ?? defaultName, true);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.tag = (string)node["tag"] ?? go.tag;
            go.layer = (int?)node["layer"] ?? 0;
            var rect = (RectTransform)go.transform;
            rect.localPosition = node["position"] != null ? (Vector3)Convert(node["position"], typeof(Vector3), context) : rect.localPosition;
            rect.localRotation = node["rotation"] != null ? (Quaternion)Convert(node["rotation"], typeof(Quaternion), context) : rect.localRotation;
            rect.localScale = node["scale"] != null ? (Vector3)Convert(node["scale"], typeof(Vector3), context) : rect.localScale;
            rect.sizeDelta = node["sizeDelta"] != null ? (Vector2)Convert(node["sizeDelta"], typeof(Vector2), context) : rect.sizeDelta;

            foreach (JObject entry in (node["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                Type type = FindType((string)entry["type"]);
                if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Error(context, "no component type " + entry["type"] + " (on " + go.name + ")");
                    continue;
                }
                Component component = go.transform;
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    component = (Component)Activator.CreateInstance(type, true);
                    go.AttachComponent(component);
                }
                if (component is Behaviour behaviour && entry["enabled"] != null)
                {
                    behaviour.enabled = (bool)entry["enabled"];
                }
                components.Add(new KeyValuePair<Component, JObject>(component, entry["fields"] as JObject));
            }
            foreach (JObject child in (node["children"] as JArray ?? new JArray()).OfType<JObject>())
            {
                Build(child, go.transform, "GameObject", components, context);
            }
            if (node["active"] != null && !(bool)node["active"])
            {
                go.SetActive(false);
            }
            return go;
        }

        #endregion

        #region fields and values

        private static void SetFields(object target, JObject fields, Context context)
        {
            if (fields == null)
            {
                return;
            }
            Type type = target.GetType();
            foreach (JProperty property in fields.Properties().Where(p => p.Name != "$type"))
            {
                FieldInfo field = FindField(type, property.Name);
                PropertyInfo setter = field == null && IsStandIn(type) ? type.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                try
                {
                    if (field != null && (Cloner.IsSerialized(field) || IsStandIn(field.DeclaringType)))
                    {
                        field.SetValue(target, Convert(property.Value, field.FieldType, context));
                    }
                    else if (setter != null && setter.GetSetMethod() != null)
                    {
                        setter.SetValue(target, Convert(property.Value, setter.PropertyType, context));
                    }
                    else
                    {
                        Error(context, type.Name + " has no serialized field " + property.Name);
                    }
                }
                catch (Exception e)
                {
                    Error(context, type.Name + "." + property.Name + ": " + (e.InnerException ?? e).Message);
                }
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, InstanceMembers);
                if (field != null && !field.IsStatic && !field.IsLiteral)
                {
                    return field;
                }
            }
            return null;
        }

        private static object Convert(JToken token, Type type, Context context)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            var data = token as JObject;
            if (data != null && data["$ref"] != null)
            {
                return Reference(context, (string)data["$ref"], type);
            }
            if (data != null && data["$asset"] != null)
            {
                return LoadAsset(context, (string)data["$asset"], type);
            }
            var list = token as JArray;
            if (list != null && typeof(UnityEvent).IsAssignableFrom(type))
            {
                return ReadEvent(list, type, context);
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            }
            if (list != null && (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color)))
            {
                float[] v = list.Select(value => (float)value).Concat(new[] { 0f, 0f, 0f }).ToArray();
                if (type == typeof(Vector2))
                {
                    return new Vector2(v[0], v[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(v[0], v[1], v[2]);
                }
                return type == typeof(Quaternion) ? (object)Quaternion.Euler(v[0], v[1], v[2]) : new Color(v[0], v[1], v[2], list.Count > 3 ? v[3] : 1f);
            }
            if (list != null && type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    array.SetValue(Convert(list[i], type.GetElementType(), context), i);
                }
                return array;
            }
            if (list != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var items = (IList)Activator.CreateInstance(type);
                foreach (JToken item in list)
                {
                    items.Add(Convert(item, type.GetGenericArguments()[0], context));
                }
                return items;
            }
            if (type == typeof(AudioClip) && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float))
            {
                return new AudioClip { length = (float)token };
            }
            if (type == typeof(AnimationClip) && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float))
            {
                return new AnimationClip { length = (float)token };
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Error(context, type.Name + " value needs {\"$ref\"} or {\"$asset\"}: " + token.ToString(Newtonsoft.Json.Formatting.None));
                return null;
            }
            if (data != null)
            {
                Type actual = data["$type"] != null ? FindType((string)data["$type"]) : type;
                if (actual == null || !type.IsAssignableFrom(actual) || actual.IsAbstract)
                {
                    Error(context, "no " + type.Name + " type " + (data["$type"] ?? type.Name));
                    return null;
                }
                object instance = Activator.CreateInstance(actual, true);
                SetFields(instance, data, context);
                if (instance is ScriptableObject)
                {
                    FillUnset(instance, null, 0);
                }
                return instance;
            }
            return token.ToObject(type);
        }

        // The fields of a component or [Serializable] object that the file left unset, as Unity leaves them
        // (a stand-in's own fields keep their defaults).
        private static void FillUnset(object target, GameObject owner, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceMembers).Where(f => !f.IsInitOnly && Cloner.IsSerialized(f)))
                {
                    object value = field.GetValue(target);
                    if (value == null && !IsStandIn(t))
                    {
                        value = Blank(field.FieldType, field.Name, owner);
                        field.SetValue(target, value);
                    }
                    if (value is IList items)
                    {
                        foreach (object item in items)
                        {
                            FillNested(item, owner, depth);
                        }
                    }
                    else
                    {
                        FillNested(value, owner, depth);
                    }
                }
            }
        }

        private static void FillNested(object value, GameObject owner, int depth)
        {
            if (value != null && !(value is Object) && !(value is string) && value.GetType().IsClass
                && (Cloner.IsSerializableType(value.GetType()) || Cloner.DerivesFromSerializable(value.GetType())))
            {
                FillUnset(value, owner, depth + 1);
            }
        }

        private static object Blank(Type type, string fieldName, GameObject owner)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return IsArt(type) && owner != null ? Placeholder(type, fieldName, owner) : null;
            }
            if (!typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        private static bool IsArt(Type type)
        {
            return type.Assembly == typeof(Object).Assembly
                && (type.Namespace == "UnityEngine" || type.Namespace == "UnityEngine.UI" || type.Namespace == "TMPro");
        }

        private static Component Placeholder(Type type, string fieldName, GameObject owner)
        {
            var child = new GameObject(fieldName, true);
            child.transform.SetParent(owner.transform, false);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return child.transform;
            }
            Type concrete = type.IsAbstract
                ? type.Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name).First()
                : type;
            var component = (Component)Activator.CreateInstance(concrete, true);
            child.AttachComponent(component);
            return component;
        }

        #endregion

        #region references

        private static GameObject Find(Context context, string path)
        {
            if (context.root == null)
            {
                Error(context, "an asset has no objects to refer to: " + path);
                return null;
            }
            Transform current = context.root.transform;
            foreach (string name in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                current = current.children.FirstOrDefault(child => child.gameObject.name == name);
                if (current == null)
                {
                    Error(context, "no object at " + path);
                    return null;
                }
            }
            return current.gameObject;
        }

        private static object Reference(Context context, string path, Type type)
        {
            GameObject go = Find(context, path);
            return go != null ? Pick(context, go, type, path) : null;
        }

        private static object Pick(Context context, GameObject go, Type type, string path)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return go;
            }
            Component component = go.GetComponent(type);
            if (component == null)
            {
                Error(context, "no " + type.Name + " at " + path);
            }
            return component;
        }

        private static object LoadAsset(Context context, string path, Type type)
        {
            Object asset = Resources.Load(path);
            if (asset is GameObject prefab)
            {
                return Pick(context, prefab, type, path);
            }
            if (asset == null || !type.IsInstanceOfType(asset))
            {
                Error(context, "no " + type.Name + " asset " + path);
                return null;
            }
            return asset;
        }

        private static UnityEvent ReadEvent(JArray entries, Type type, Context context)
        {
            var result = (UnityEvent)Activator.CreateInstance(type, true);
            foreach (JObject entry in entries.OfType<JObject>())
            {
                GameObject go = Find(context, (string)entry["target"]);
                string componentName = (string)entry["component"];
                Object target = go;
                if (go != null && componentName != null)
                {
                    Type componentType = FindType(componentName);
                    target = componentType != null ? go.GetComponent(componentType) : null;
                }
                if (target == null)
                {
                    Error(context, "no call target " + entry["target"] + " " + componentName);
                    continue;
                }
                var argument = entry["argument"] as JValue;
                result.calls.Add(new PersistentCall
                {
                    target = target,
                    method = (string)entry["method"],
                    argument = argument == null || argument.Value == null ? null : System.Convert.ToString(argument.Value, CultureInfo.InvariantCulture)
                });
            }
            return result;
        }

        #endregion

        #region types

        private static bool IsStandIn(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        // A type of the stand-ins or of an assembly built on them (the game's, a test's) by its full name
        // (nested types with '.'), or by its own name when only one type has it.
        internal static Type FindType(string name)
        {
            if (name == null)
            {
                return null;
            }
            Type found;
            if (typesByName != null && typesByName.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (typesByName == null || assemblies.Length != assemblyCount)
            {
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (Exception)
                {
                }
                assemblies = AppDomain.CurrentDomain.GetAssemblies();
                assemblyCount = assemblies.Length;
                typesByName = new Dictionary<string, Type>();
                var shortNames = new Dictionary<string, Type>();
                foreach (Assembly assembly in assemblies.Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Stubs")))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type type in types.Where(t => !t.IsGenericTypeDefinition))
                    {
                        typesByName[type.FullName.Replace('+', '.')] = type;
                        shortNames[type.Name] = shortNames.ContainsKey(type.Name) ? null : type;
                    }
                }
                foreach (KeyValuePair<string, Type> entry in shortNames.Where(e => e.Value != null && !typesByName.ContainsKey(e.Key)))
                {
                    typesByName[entry.Key] = entry.Value;
                }
            }
            return typesByName.TryGetValue(name, out found) ? found : null;
        }

        #endregion

        private static void Error(Context context, string message)
        {
            Debug.LogError("[Resources] " + context.path + ": " + message);
        }
    }
}
