/*
 * Child and main position counts are settable; the total is read-only here.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHavePositionCountInfo
    {
        long PositionCountChildPositions { get; set; }
        long PositionCountMainPositions { get; set; }
        long PositionCountTotal { get; }
    }
}
