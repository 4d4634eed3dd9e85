using System.Collections.Generic;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class CalculationExtensions
    {
        /// <summary>
        /// Copies the calculation values (not its ID) of source into target.
        /// </summary>
        public static void CopyKalkulationTo(this IHaveCalculation source, IHaveCalculation target)
        {
            target.Kalkulation.CopyValuesFrom(source.Kalkulation);
        }

        /// <summary>
        /// Adds the column values of a trade calculation row; returns the same dictionary.
        /// </summary>
        public static Dictionary<string, object> AddKalkulationEKZuschlagZeile(this Dictionary<string, object> values, TradeCalculationRow row)
        {
            row.AddValues(values);
            return values;
        }

        /// <summary>
        /// Selects the calculation that the property nameofKalkulationID of T refers to, with its
        /// unit name and VAT rate, so that the calculation maps from the same row. Left joins keep
        /// rows without a calculation.
        /// </summary>
        public static SelectBuilder AddKalkulationSelectAndJoin<T>(this SelectBuilder builder, string nameofKalkulationID = nameof(IHaveCalculationWithTradeCalculation.KalkulationID))
            where T : MappableObject
        {
            builder.GetFieldsAsFieldCollection().Add(TableName.FromMappableObject<CalculationWithTradeCalculation>());
            builder.AddSelectAndJoin<T, CalculationWithTradeCalculation>(true, nameofKalkulationID, nameof(CalculationWithTradeCalculation.ID));
            builder.AddSelectAndJoinID<CalculationWithTradeCalculation, Mengeneinheit>(true, nameof(Calculation.MengeneinheitID),
                Field.FromMappableObject<Mengeneinheit, CalculationWithTradeCalculation>(nameof(Mengeneinheit.Bezeichnung), nameof(CalculationWithTradeCalculation.MengeneinheitBezeichnung)));
            return builder.AddSelectAndJoin<CalculationWithTradeCalculation, MwStSatz>(true, nameof(Calculation.MwStKuerzel), nameof(MwStSatz.Kuerzel),
                Field.FromMappableObject<MwStSatz>(nameof(MwStSatz.Kuerzel)), Field.FromMappableObject<MwStSatz>(nameof(MwStSatz.Satz)));
        }
    }
}
