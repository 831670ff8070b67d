// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass, the device's Java bridge (there is no Java VM
// here): only the members src/ calls. No Java field can be read, so GetStatic gives the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
