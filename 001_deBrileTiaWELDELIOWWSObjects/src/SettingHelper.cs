/*
 * Copies the default unit, VAT abbreviation and Skonto from
 * LocalApplicationSettings.Current.SoftwareUsage into an item's Kalkulation, depending on which
 * calculation interfaces the item implements. The two checks are independent, so an item may
 * receive both sets, and the same item is returned so the call can be chained.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class SettingHelper
    {
        public static T SetDefaultValues<T>(this T item) 
        {
            if (item is IHaveCalculation calc)
            {
                calc.Kalkulation.MengeneinheitID = LocalApplicationSettings.Current.SoftwareUsage.DefaultUnitType;
                calc.Kalkulation.MwStKuerzel = LocalApplicationSettings.Current.SoftwareUsage.DefaultVatRate;
            }

            if (item is IHaveCalculationWithTradeCalculation calcWithDisc)
                calcWithDisc.Kalkulation.Skonto = LocalApplicationSettings.Current.SoftwareUsage.DefaultSkonto;

            return item;
        }
    }
}
