/*
 * Pairs a read-only value with a Type, for use inside this library only.
 */
using System;

namespace de.BrileTia.Core.Diagnostics
{
    internal interface IEnterExitTraceArgument : IValueReadOnly
    {
        Type Type { get; }
    }
}
