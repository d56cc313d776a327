// Stand-in for the Android Java side, written for this project (the game is compiled without Unity
// and runs without Java). Java classes reached through AndroidJavaClass/AndroidJavaObject are
// looked up here by their Java name and served by small C# stand-in classes; calls are dispatched
// by method name, by reflection on the stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The registry of Java stand-ins and the hooks the rest of the host wires.
    /// A stand-in is a plain C# class: its public constructors stand for the Java constructors, its
    /// public instance methods for the Java methods (same names, same argument lists) and its public
    /// static fields, properties and methods for the Java statics. A Java class with no stand-in
    /// answers every call with the default value of the asked type.
    /// </summary>
    public static class JavaStandIns
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<string, Type> byName = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, string> byType = new Dictionary<Type, string>();

        /// <summary>
        /// Raised when the Java side asks the app to quit (the payment channel's OnExit).
        /// The host wires it to Application.Quit.
        /// </summary>
        public static event Action QuitRequested;

        /// <summary>
        /// Every call that reached the Java side, in order, as "java.class.Name.method(args)", and
        /// every listener call back as "java.interface.Name.method(args)" (for tests and logs).
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        static JavaStandIns()
        {
            Register(JavaUnityPlayer.ClassName, typeof(JavaUnityPlayer));
            Register(JavaUnityPlayerActivity.ClassName, typeof(JavaUnityPlayerActivity));
            Register(JavaChannelControl.ClassName, typeof(JavaChannelControl));
            Register(JavaProductInfo.ClassName, typeof(JavaProductInfo));
            Register(JavaChannelAdsClient.ClassName, typeof(JavaChannelAdsClient));
        }

        /// <summary>Serves the Java class <paramref name="javaClassName"/> with the C# class <paramref name="standIn"/>.</summary>
        public static void Register(string javaClassName, Type standIn)
        {
            if (javaClassName == null) throw new ArgumentNullException("javaClassName");
            if (standIn == null) throw new ArgumentNullException("standIn");
            lock (gate)
            {
                byName[javaClassName] = standIn;
                byType[standIn] = javaClassName;
            }
        }

        /// <summary>The stand-in of a Java class, or null when it has none.</summary>
        public static Type Find(string javaClassName)
        {
            lock (gate)
            {
                Type t;
                return javaClassName != null && byName.TryGetValue(javaClassName, out t) ? t : null;
            }
        }

        /// <summary>Asks the app to quit, as the Java side does; false when nothing is wired to QuitRequested.</summary>
        internal static bool RequestQuit()
        {
            Action quit = QuitRequested;
            if (quit == null)
            {
                Console.WriteLine("Java side: quit requested, but nothing is wired to JavaStandIns.QuitRequested");
                return false;
            }
            quit();
            return true;
        }

        internal static string JavaNameOf(Type standIn)
        {
            lock (gate)
            {
                string name;
                return standIn != null && byType.TryGetValue(standIn, out name) ? name : null;
            }
        }

        internal static void Record(string who, string member, object[] args)
        {
            var b = new StringBuilder();
            b.Append(who).Append('.').Append(member).Append('(');
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0) b.Append(", ");
                    b.Append(Describe(args[i]));
                }
            }
            b.Append(')');
            lock (gate)
                Calls.Add(b.ToString());
        }

        private static string Describe(object arg)
        {
            if (arg == null) return "null";
            AndroidJavaProxy proxy = arg as AndroidJavaProxy;
            if (proxy != null) return proxy.InterfaceName;
            AndroidJavaObject obj = arg as AndroidJavaObject;
            if (obj != null) return obj.ClassName;
            if (arg is string) return (string)arg;
            Array array = arg as Array;
            if (array != null)
            {
                var parts = new List<string>();
                foreach (object item in array) parts.Add(Describe(item));
                return "[" + string.Join(", ", parts) + "]";
            }
            return Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---- dispatch -------------------------------------------------------------------------

        /// <summary>Builds a stand-in with the constructor that fits the arguments (or the one taking object[]).</summary>
        internal static object Construct(Type type, object[] args)
        {
            args = args ?? new object[0];
            ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            foreach (ConstructorInfo c in ctors)
            {
                object[] converted;
                if (Fits(c.GetParameters(), args, out converted))
                    return Run(() => c.Invoke(converted));
            }
            foreach (ConstructorInfo c in ctors)
            {
                if (TakesArgumentArray(c.GetParameters()))
                    return Run(() => c.Invoke(new object[] { args }));
            }
            throw new AndroidJavaException("No constructor of " + JavaNameOf(type) + " fits (" + args.Length + " arguments)");
        }

        /// <summary>
        /// Calls the method <paramref name="name"/> of the stand-in: an instance method on
        /// <paramref name="target"/>, or a static one when target is null. found is false when the
        /// stand-in has no such method.
        /// </summary>
        internal static object Call(Type type, object target, string name, object[] args, out bool found)
        {
            found = false;
            if (type == null || name == null)
                return null;
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
            MethodInfo[] methods = type.GetMethods(flags);
            foreach (MethodInfo m in methods)
            {
                object[] converted;
                if (m.Name == name && Fits(m.GetParameters(), args, out converted))
                {
                    found = true;
                    return Run(() => m.Invoke(target, converted));
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.Name == name && TakesArgumentArray(m.GetParameters()))
                {
                    found = true;
                    return Run(() => m.Invoke(target, new object[] { args }));
                }
            }
            return null;
        }

        /// <summary>Reads a field or property of the stand-in (static when target is null).</summary>
        internal static object GetField(Type type, object target, string name, out bool found)
        {
            found = false;
            if (type == null || name == null)
                return null;
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
            FieldInfo f = type.GetField(name, flags);
            if (f != null)
            {
                found = true;
                return f.GetValue(target);
            }
            PropertyInfo p = type.GetProperty(name, flags);
            if (p != null && p.CanRead)
            {
                found = true;
                return Run(() => p.GetValue(target, null));
            }
            return null;
        }

        /// <summary>Writes a field or property of the stand-in (static when target is null).</summary>
        internal static bool SetField(Type type, object target, string name, object value)
        {
            if (type == null || name == null)
                return false;
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
            FieldInfo f = type.GetField(name, flags);
            if (f != null && !f.IsInitOnly)
            {
                f.SetValue(target, ConvertTo(value, f.FieldType));
                return true;
            }
            PropertyInfo p = type.GetProperty(name, flags);
            if (p != null && p.CanWrite)
            {
                Run(() => { p.SetValue(target, ConvertTo(value, p.PropertyType), null); return null; });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns what a stand-in returned into the type the C# caller asked for, as Unity turns Java
        /// values: objects into AndroidJavaObject, arrays element by element, numbers converted.
        /// </summary>
        internal static T Result<T>(object value)
        {
            return (T)ConvertTo(value, typeof(T));
        }

        internal static object ConvertTo(object value, Type wanted)
        {
            if (wanted == typeof(void))
                return null;
            if (value == null)
                return wanted.IsValueType ? Activator.CreateInstance(wanted) : null;
            if (wanted.IsInstanceOfType(value))
                return value;
            if (wanted == typeof(AndroidJavaObject))
                return Wrap(value);
            if (wanted.IsArray && value is Array)
            {
                Array from = (Array)value;
                Type element = wanted.GetElementType();
                Array to = Array.CreateInstance(element, from.Length);
                for (int i = 0; i < from.Length; i++)
                    to.SetValue(ConvertTo(from.GetValue(i), element), i);
                return to;
            }
            if (wanted == typeof(string))
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            if (wanted.IsEnum)
                return Enum.ToObject(wanted, value);
            return Convert.ChangeType(value, wanted, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A Java object for a stand-in instance (or a plain value).</summary>
        internal static AndroidJavaObject Wrap(object instance)
        {
            if (instance == null) return null;
            AndroidJavaObject obj = instance as AndroidJavaObject;
            if (obj != null) return obj;
            Type type = instance.GetType();
            string name = JavaNameOf(type);
            if (name != null)
                return new AndroidJavaObject(name, type, instance);
            if (instance is string) return new AndroidJavaObject("java.lang.String", null, instance);
            if (instance is int) return new AndroidJavaObject("java.lang.Integer", null, instance);
            if (instance is long) return new AndroidJavaObject("java.lang.Long", null, instance);
            if (instance is bool) return new AndroidJavaObject("java.lang.Boolean", null, instance);
            if (instance is float) return new AndroidJavaObject("java.lang.Float", null, instance);
            if (instance is double) return new AndroidJavaObject("java.lang.Double", null, instance);
            return new AndroidJavaObject("java.lang.Object", null, instance);
        }

        private static bool TakesArgumentArray(ParameterInfo[] ps)
        {
            return ps.Length == 1 && ps[0].ParameterType == typeof(object[]);
        }

        internal static bool Fits(ParameterInfo[] ps, object[] args, out object[] converted)
        {
            converted = null;
            if (ps.Length != args.Length)
                return false;
            var result = new object[args.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                object a = args[i];
                if (a == null)
                {
                    if (p.IsValueType && Nullable.GetUnderlyingType(p) == null)
                        return false;
                    result[i] = null;
                }
                else if (p.IsInstanceOfType(a))
                {
                    result[i] = a;
                }
                else if (IsNumber(p) && IsNumber(a.GetType()))
                {
                    result[i] = Convert.ChangeType(a, p, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    return false;
                }
            }
            converted = result;
            return true;
        }

        private static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
                || t == typeof(sbyte) || t == typeof(float) || t == typeof(double);
        }

        internal static object Run(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>What Unity throws when a Java call goes wrong.</summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}
