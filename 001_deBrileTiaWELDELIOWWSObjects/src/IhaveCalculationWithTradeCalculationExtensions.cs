/*
 * Saves an object's Kalkulation by update or by insert, depending on whether KalkulationID is
 * already set.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class IHaveCalculationWithTradeCalculationExtensions
    {
        public static void InsertOrUpdateCalculationInDB(this IHaveCalculationWithTradeCalculation calculation, ICommandExecutor mysqlCommandExecutor)
        {
            if (calculation.KalkulationID != null)
            {
                // The update path leaves KalkulationID unchanged.
                mysqlCommandExecutor.ExecuteNonQuery(calculation.Kalkulation.ToUpdateBuilder());
                return;
            }

            // The value returned for the insert is stored as KalkulationID, so once it is non-null
            // a later call updates instead of inserting again.
            calculation.KalkulationID = mysqlCommandExecutor.ExecuteNonQuery(calculation.Kalkulation.ToInsertBuilder());
        }
    }
}
