// Part of the stand-in for Unity (the Android Java bridge), because the real engine cannot be had
// here. No Java runs: each call is written to the log.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log(GetType().Name + " " + className + ".CallStatic " + methodName
                + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        /// <summary>An AndroidJavaObject named after the field, or default for other types.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(GetType().Name + " " + className + ".GetStatic " + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
