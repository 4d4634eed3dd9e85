/*
 * Tests a position against optional print flags. A null filter passes every position,
 * NoChildPositions drops sub-positions, and OnlyWithPrice drops calculated positions that have no
 * price.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Helper
{
    static class PrintFlagsExtensions
    {
		public static bool MatchesPrintFlagsFilter(this PositionBase item, PrintFlags? flags)
		{
			if (!flags.HasValue)
			{
				return true;
			}
			if (flags.Value.HasFlag(PrintFlags.NoChildPositions) && item.IsUnterposition)
			{
				return false;
			}
			if (item is IHaveCalculationWithTradeCalculation pbc)
			{
				// A null price and 0.0 both count as no price; a position without this calculation
				// interface never fails this check.
				if (flags.Value.HasFlag(PrintFlags.OnlyWithPrice) && (pbc.Kalkulation.PriceValue == null || pbc.Kalkulation.PriceValue == 0.0M))
				{
					return false;
				}
			}
			return true;
		}
    }
}
