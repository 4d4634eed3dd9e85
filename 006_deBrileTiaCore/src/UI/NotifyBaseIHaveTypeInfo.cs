/*
 * Looks up the type info for the runtime type once, in the constructor. With the default
 * errorHandling, failures are reported as Throw.
 */
using de.BrileTia.Core.Reflection;

namespace de.BrileTia.Core.UI
{
    public abstract class NotifyBaseIHaveTypeInfo
        : NotifyBase, IHaveTypeInfo
    {
        public NotifyBaseIHaveTypeInfo(ErrorHandling errorHandling = ErrorHandling.Throw)
        {
            this.Info = TypeInfoAttribute.GetInfo(GetType(), errorHandling);
        }

        public ITypeInfo Info { get; }
    }
}
