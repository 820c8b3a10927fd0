// Stand-in for Unity's engine API: AndroidJavaObject/AndroidJavaClass and UnityException. There is no Java VM here,
// so as on any platform other than Android, calling into Java fails with an exception (nothing reads as a Java answer).
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        protected static Exception NoJava(string className, string method)
        {
            return new UnityException("AndroidJavaObject: no Java VM on this platform (" + className + "." + method + ")");
        }

        public void Call(string methodName, params object[] args) { throw NoJava(className, methodName); }
        public T Call<T>(string methodName, params object[] args) { throw NoJava(className, methodName); }
        public void CallStatic(string methodName, params object[] args) { throw NoJava(className, methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(className, methodName); }
        public T Get<T>(string fieldName) { throw NoJava(className, fieldName); }
        public T GetStatic<T>(string fieldName) { throw NoJava(className, fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
