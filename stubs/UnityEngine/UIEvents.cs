// Stand-in for Unity's UnityEngine.Events (written for this project): UnityAction and UnityEvent with
// runtime listeners, plus persistent listeners that a scene builder sets up as the Unity inspector
// would. As in Unity, persistent listeners are invoked first, then runtime ones; a listener whose
// target Object is destroyed is skipped; Instantiate copies persistent listeners (their target
// pointed at the clone when it lies inside the copied tree) but not runtime ones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set up in the scene: a method by name on a target Object, maybe with a fixed argument.</summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public object argument;

        public PersistentCall() { }

        /// <summary>Calls the method; eventArgs are the event's own arguments, used when there is no fixed argument.</summary>
        public void Invoke(object[] eventArgs)
        {
            if (!target) return;
            object[] args = hasArgument ? new[] { argument } : eventArgs;
            MethodInfo m = FindMethod(target.GetType(), methodName, args) ?? (hasArgument ? null : FindMethod(target.GetType(), methodName, new object[0]));
            if (m == null)
            {
                Debug.LogError("Invalid method " + methodName + " on " + target.name);
                return;
            }
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != name || m.IsGenericMethod) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool fits = true;
                for (int i = 0; i < ps.Length && fits; i++)
                    fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                if (fits) return m;
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>
        /// Host API (not Unity's runtime API; the Unity editor does this through the inspector): a
        /// listener kept as scene data, invoked before the runtime ones and carried over by
        /// Instantiate to the clone of its target. The call's target must be a UnityEngine.Object.
        /// </summary>
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, false, null); }

        /// <summary>Host API: a persistent listener with a fixed argument, e.g. GameObject.SetActive with false.</summary>
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) { AddPersistent(call, true, argument); }

        void AddPersistent(Delegate call, bool hasArgument, object argument)
        {
            var target = call.Target as Object;
            if (ReferenceEquals(target, null))
                throw new ArgumentException("A persistent listener needs a method of a UnityEngine.Object");
            persistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name, hasArgument = hasArgument, argument = argument });
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray()) call.Invoke(eventArgs);
        }

        /// <summary>Unity's rule: a listener whose target is a destroyed Object is not called.</summary>
        protected static bool AllowInvoke(Delegate call)
        {
            var target = call.Target as Object;
            return ReferenceEquals(target, null) || target != null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls;

        public UnityEvent() { }

        List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Calls.Add(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in Calls.ToArray()) if (AllowInvoke(call)) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls;

        List<UnityAction<T0>> Calls { get { return calls ?? (calls = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in Calls.ToArray()) if (AllowInvoke(call)) call(arg0);
        }
    }
}
