/*
 * Describes an assembly through its name and info entries, and is comparable with other instances
 * so lists of them can be sorted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace de.BrileTia.Core.UI
{
    public interface IAboutAssembly : IComparable, IComparable<IAboutAssembly>
    {
        Assembly Assembly { get; }
        AssemblyName AssemblyName { get; }
        IEnumerable<IAboutAssemblyInfo> Infos { get; }
    }
}
