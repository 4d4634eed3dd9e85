using System;

namespace de.BrileTia.Core
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A clone of the object when it can be cloned, else the object itself.
        /// </summary>
        public static T TryClone<T>(this T obj) where T : class
        {
            return obj is ICloneable cloneable ? (T)cloneable.Clone() : obj;
        }

        /// <summary>
        /// Disposes the object when it is disposable; true when it was.
        /// </summary>
        public static bool TryDispose(this object obj)
        {
            if (obj is IDisposable disposable)
            {
                disposable.Dispose();
                return true;
            }
            return false;
        }
    }
}
