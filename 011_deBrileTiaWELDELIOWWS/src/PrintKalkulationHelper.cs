/*
 * Extension methods that set a calculation's MwSt from the MwStSatz row whose Kuerzel equals its
 * MwStKuerzel; the IHaveCalculation overload just forwards its Kalkulation.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;


namespace de.BrileTia.WELDELIO.WWS
{
    static class PrintKalkulationHelper
    {


        public static void LoadMwSt(this IHaveCalculation obj)
        {
            LoadMwSt(obj.Kalkulation);
        }

        public static void LoadMwSt(this Calculation kalk)
        {
            // With a null MwStKuerzel no query runs, so MwSt keeps whatever value it already had.
            if (kalk.MwStKuerzel != null)
            {
                // Selects the MwStSatz fields from its table, filtered by Kuerzel, and maps a
                // single result.
                kalk.MwSt = ConnectionHandler.SqlExecuteMapSingle<MwStSatz>(new SelectBuilder()
                {
                    Fields = TableName.FromMappableObject<MwStSatz>(),
                    From = TableName.FromMappableObject<MwStSatz>(),
                    Where = FieldValueComparer.FromMappableObject<MwStSatz>(nameof(MwStSatz.Kuerzel), Operator.Equal, kalk.MwStKuerzel)
                });
            }
        }

    }
}
