// Stand-in for MahApps.Metro.IconPacks, so the program's code compiles and runs; it is not the
// real library. It carries no icon art: every kind maps to empty path data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MahApps.Metro.IconPacks
{
    public static class PackIconModernDataFactory
    {
        public static Lazy<IDictionary<PackIconModernKind, string>> DataIndex { get; } =
            new Lazy<IDictionary<PackIconModernKind, string>>(() =>
                Enum.GetValues(typeof(PackIconModernKind)).Cast<PackIconModernKind>().ToDictionary(kind => kind, kind => string.Empty));
    }
}
