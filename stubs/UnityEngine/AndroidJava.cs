// Stand-in for Unity's Java bridge (not Unity itself). A Java class name reaches the stand-in class
// of the same full name (stubs/UnityEngine/Android); Call, CallStatic, Get and GetStatic dispatch
// by member name, and a proxy is called back by method name as Unity's AndroidJavaProxy is.
using System;
using System.Linq;
using System.Reflection;
using Headset;

namespace UnityEngine
{
    /// <summary>
    /// Calls resolve through .NET reflection on this program's own types, whereas Unity marshals
    /// each call, field read and proxy callback through JNI to a running Java VM.
    /// </summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type _class;
        internal readonly object _object;

        public AndroidJavaObject(string className, params object[] args)
        {
            _class = JavaType(className);
            if (!(this is AndroidJavaClass)) _object = Activator.CreateInstance(_class, args.Select(Unwrap).ToArray());
        }

        internal AndroidJavaObject(object obj)
        {
            _object = obj;
            _class = obj.GetType();
        }

        static Type JavaType(string className)
        {
            Type t = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        static object Unwrap(object arg)
        {
            var o = arg as AndroidJavaObject;
            return o != null ? o._object : arg;
        }

        internal static object Wrap(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value is Array || value is AndroidJavaProxy) return value;
            return new AndroidJavaObject(value);
        }

        static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)Wrap(value);
            if (value == null) return default(T);
            if (value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        object Invoke(bool isStatic, string method, object[] args)
        {
            args = (args ?? new object[] { null }).Select(Unwrap).ToArray();
            // Each static call is also logged through Device.Record with the class name, method
            // and unwrapped arguments; Unity's bridge records nothing.
            if (isStatic) Device.Record(_class.Name + "." + method, args);
            var bean = _object as IJavaObject;
            if (!isStatic && bean != null) return bean.Call(method, args);
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // The first public method with this name and argument count wins, with no look at
            // argument types; Unity picks the Java overload by a signature built from the
            // arguments' types, so same-arity overloads can resolve differently here.
            MethodInfo m = _class.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + _class.FullName + "." + method);
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
                    args[i] = System.Convert.ChangeType(args[i], ps[i].ParameterType);
            try { return m.Invoke(isStatic ? null : _object, args); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message); }
        }

        public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(false, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(true, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(true, methodName, args)); }

        public T Get<T>(string fieldName)
        {
            var bean = _object as IJavaObject;
            if (bean != null) return Convert<T>(bean.Get(fieldName));
            FieldInfo f = _class.GetField(fieldName);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Convert<T>(f.GetValue(_object));
        }

        // Releases the Java reference; the stand-in holds none.
        public void Dispose() { }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = _class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Convert<T>(f.GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

        // The Java side calls the proxy's method by name; Java objects arrive wrapped.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("No such proxy method: " + javaInterfaceName + "." + methodName);
            object result = m.Invoke(this, args.Select(Wrap).ToArray());
            return result as AndroidJavaObject;
        }

        static object Wrap(object arg) { return AndroidJavaObject.Wrap(arg); }
    }
}
