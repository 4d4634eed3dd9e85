using System;

namespace de.BrileTia.Core.UI
{
    public interface IAboutAssemblyInfo : IComparable, IComparable<IAboutAssemblyInfo>
    {
        /// <summary>
        /// Name and value of one line in an about view.
        /// </summary>
        string Name { get; }
        object Value { get; }
    }
}
