/*
 * Positions must implement both CompareTo overloads and can link upward through Parent or the
 * nullable ChildOf.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IPosiiton: IComparable, IComparable<IPosiiton>
    {
        long? ChildOf { get; set; }
        string Freitext { get; set; }
        IPosiiton Parent { get; set; }
        int Position { get; set; }
    }
}
