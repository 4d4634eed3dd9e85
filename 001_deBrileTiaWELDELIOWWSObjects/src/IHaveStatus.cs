/*
 * Generic status holder; the Enum constraint limits T to enum types.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveStatus<T> where T:Enum
    {
        T Status { get; set; }
    }
}
