// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy),
// written for this project: there is no Java here, so the calls go to the C# stand-ins registered
// in JavaStandIns, by Java class name and method name.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Java object. Built with a Java class name and constructor arguments; calls go by method
    /// name to the class's stand-in. A class with no stand-in answers every call with the default
    /// value of the asked type.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        private readonly Type standIn;
        private readonly object instance;
        private bool disposed;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className == null) throw new ArgumentNullException("className");
            this.className = className;
            standIn = JavaStandIns.Find(className);
            JavaStandIns.Record(className, "<init>", args);
            if (standIn != null)
                instance = JavaStandIns.Construct(standIn, args);
        }

        /// <summary>A Java object over an existing stand-in instance (what a Java method returned).</summary>
        internal AndroidJavaObject(string className, Type standIn, object instance)
        {
            this.className = className;
            this.standIn = standIn;
            this.instance = instance;
        }

        /// <summary>For AndroidJavaClass: the class itself, whose statics are called.</summary>
        internal AndroidJavaObject(string className, bool isClass)
        {
            if (className == null) throw new ArgumentNullException("className");
            this.className = className;
            standIn = JavaStandIns.Find(className);
            instance = null;
        }

        /// <summary>The Java class name.</summary>
        internal string ClassName { get { return className; } }

        /// <summary>The C# stand-in behind this object (null for a class, or a class with no stand-in).</summary>
        internal object StandInInstance { get { return instance; } }

        public void Dispose()
        {
            disposed = true;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args, instance, false);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return JavaStandIns.Result<ReturnType>(Invoke(methodName, args, instance, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args, null, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return JavaStandIns.Result<ReturnType>(Invoke(methodName, args, null, true));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            bool found;
            object value = instance == null ? null : JavaStandIns.GetField(standIn, instance, fieldName, out found);
            return JavaStandIns.Result<FieldType>(value);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            JavaStandIns.Record(className, fieldName + "=", new object[] { val });
            if (instance != null)
                JavaStandIns.SetField(standIn, instance, fieldName, val);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            bool found;
            object value = JavaStandIns.GetField(standIn, null, fieldName, out found);
            return JavaStandIns.Result<FieldType>(value);
        }

        private object Invoke(string methodName, object[] args, object target, bool isStatic)
        {
            JavaStandIns.Record(className, methodName, args);
            if (standIn == null || (!isStatic && target == null && !(this is AndroidJavaClass)))
                return null;
            bool found;
            return JavaStandIns.Call(standIn, target, methodName, args, out found);
        }

        public override string ToString()
        {
            return className;
        }
    }

    /// <summary>A Java class, whose static fields and methods are reached through it.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    /// <summary>
    /// A C# object that implements a Java interface (a listener). The Java side calls it back
    /// through Invoke, which calls the C# method of the same name with the given arguments.
    /// </summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface))
        {
        }

        public AndroidJavaProxy(AndroidJavaClass javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>The Java interface name.</summary>
        internal string InterfaceName
        {
            get { return javaInterface != null ? javaInterface.ClassName : GetType().Name; }
        }

        /// <summary>
        /// Called by the Java side: runs this object's method named <paramref name="methodName"/>
        /// whose parameters fit <paramref name="args"/>, and returns its result as a Java object.
        /// </summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            JavaStandIns.Record(InterfaceName, methodName, args);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            for (Type t = GetType(); t != null && t != typeof(AndroidJavaProxy); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    object[] converted;
                    if (m.Name == methodName && JavaStandIns.Fits(m.GetParameters(), args, out converted))
                        return JavaStandIns.Wrap(JavaStandIns.Run(() => m.Invoke(this, converted)));
                }
            }
            throw new Exception("No such proxy method: " + GetType() + "." + methodName + " with " + args.Length + " arguments");
        }
    }
}
