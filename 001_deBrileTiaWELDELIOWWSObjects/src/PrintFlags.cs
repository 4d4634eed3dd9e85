/*
 * Bit flags for printing options; each single member is a distinct power of two.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [Flags]
    public enum PrintFlags
    {
        None = 1,
        NoChildPositions = 2,
        OnlyWithPrice = 4,
        CurrentForm = 8,
        Positions = 16,
        PositionBreaks = 32,
        PREVIEW = 64,
        PRINT = 128,
        CUSTOM = 256,
        /// <summary>
        /// All is 2 | 4 = 6, so it covers only those two bits.
        /// </summary>
        All = NoChildPositions  | OnlyWithPrice
    }
}
