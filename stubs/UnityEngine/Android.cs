// Stand-in for the Unity engine: the Java bridge types (nothing calls Java here).
namespace UnityEngine
{
    /// <summary>A C# implementation of a Java interface; the stand-in never calls it.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }
    }

    /// <summary>A Java object; calls give the default value.</summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }
}
