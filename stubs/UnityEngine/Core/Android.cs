// Plain stand-in for Unity's Android bridge (stubs/UnityEngine): calls are recorded in StandIn.AndroidCalls and return
// default (a Java object field: an object named after it).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args) => _className = className;

        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default;
        }

        /// <summary>A Java object field (such as the current activity) is an object named after it.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, null);
            return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject($"{_className}.{fieldName}") : default;
        }

        public void Dispose()
        {
        }

        private void Record(string member, object[] args)
        {
            string call = $"{_className}.{member}" + (args == null ? "" : $"({string.Join(", ", args.Select(Format))})");
            lock (StandIn.AndroidCalls)
            {
                StandIn.AndroidCalls.Add(call);
            }
        }

        private static string Format(object arg) => arg switch
        {
            null => "null",
            string[] list => "[" + string.Join(", ", list) + "]",
            AndroidJavaObject o => o._className,
            _ => arg.ToString()
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity) => 0;

        public static IntPtr PopLocalFrame(IntPtr ptr) => IntPtr.Zero;
    }
}
