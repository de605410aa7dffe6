// A stand-in for Android: the Java base object that every Android class derives from, here only IDisposable.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
