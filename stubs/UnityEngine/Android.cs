// Stand-in for Unity's Android Java bridge (AndroidJavaClass, AndroidJavaObject): each call prints a line and answers the plainest value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>
        /// Args are ignored, and an object answer is a new one carrying this object's class name,
        /// not the class of what the method returns.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName);
            return Plain<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Plain<T>();
        }

        T Plain<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)"";
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Namespace
    {
    }
}
