// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, a serialized event whose Invoke runs
// its persistent calls (target object, method name, optional argument), as a prefab gives them
// (see PrefabReader.cs). The calls are serialized state: Instantiate copies them with their targets
// pointing at the clone's own objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        internal List<PersistentCall> calls = new List<PersistentCall>();

        public void Invoke()
        {
            Invoke(null);
        }

        // The dynamic argument (a Toggle's new value) goes to calls that have no argument of their own.
        internal void Invoke(object dynamicArgument)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                call.Invoke(dynamicArgument);
            }
        }
    }

    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;

        internal void Invoke(object dynamicArgument)
        {
            if (!Object.IsAlive(target))
            {
                return;
            }
            int parameterCount = argument != null ? 1 : -1;
            MethodInfo found = null;
            for (Type t = target.GetType(); t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                // A call with an argument, like Unity's (which keeps the argument's type), takes the
                // overload whose parameter is of a constant's kind (number, bool, string, enum).
                found = parameterCount == 1
                    ? candidates.Where(m => m.GetParameters().Length == 1)
                        .OrderBy(m => IsConstantType(m.GetParameters()[0].ParameterType) ? 0 : 1).FirstOrDefault()
                    : candidates.FirstOrDefault(m => m.GetParameters().Length == 0) ?? candidates.FirstOrDefault();
            }
            if (found == null)
            {
                Debug.LogError("Persistent call: " + target.GetType().Name + " has no method " + method);
                return;
            }
            ParameterInfo[] parameters = found.GetParameters();
            var args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                if (argument != null)
                {
                    args[0] = type.IsEnum ? Enum.Parse(type, argument) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                }
                else
                {
                    args[0] = dynamicArgument != null && type.IsInstanceOfType(dynamicArgument) ? dynamicArgument
                        : type.IsValueType ? Activator.CreateInstance(type) : null;
                }
            }
            try
            {
                found.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
            }
        }

        private static bool IsConstantType(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string);
        }
    }
}
