// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: the phone app's activity, whose calls are printed (">> method args") and recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        // Every call made on the phone app's activity, in order (cleared by Host.Reset).
        public static readonly List<(string method, object[] args)> Calls = new List<(string, object[])>();
        internal static readonly AndroidJavaObject CurrentActivity = new AndroidJavaObject();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Resetting -= Clear; Host.Resetting += Clear; }
        static void Clear() { lock (Calls) Calls.Clear(); }

        internal AndroidJavaObject() { }

        public void Call(string methodName, params object[] args)
        {
            if (this != CurrentActivity)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no non-static method \"" + methodName + "\"");
            args ??= new object[0];
            // Nothing runs on a device: the call is only recorded and printed, unlike Unity, which
            // invokes the Java method over JNI.
            lock (Calls) Calls.Add((methodName, args));
            Console.WriteLine(">> " + methodName + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            // Other class names throw; Unity loads any class the app has.
            if (className != "com.unity3d.player.UnityPlayer")
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)CurrentActivity;
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field \"" + fieldName + "\" in " + className);
        }
    }
}
