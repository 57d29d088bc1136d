// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaProxy): a "Java class" is the C# stand-in of the same full name.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;
        public AndroidJavaObject(string className, params object[] args)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
            target = Activator.CreateInstance(type, args);
        }
        public void Call(string methodName, params object[] args) => Run(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Run(methodName, args) is T r ? r : default;
        object Run(string name, object[] args)
        {
            args ??= new object[0];
            // Picks the first public method with this name and argument count, whatever the
            // argument types, where Unity finds the Java method by a JNI signature built from the
            // argument types.
            var mi = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: no non-static method \"" + name + "\"");
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
        // Called by a plugin; by default runs the public method of that name on this proxy.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args ??= new object[0];
            var mi = GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new Exception("No such proxy method: " + GetType().Name + "." + methodName);
            return mi.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
