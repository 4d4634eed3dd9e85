/*
 * Describes the columns of an editable list of calculation surcharges: percentage surcharges for
 * material, third-party services, procurement, packaging, other costs and wage, plus a cost per
 * labor hour. When a calculation is passed in, a computed column follows each surcharge column. It
 * multiplies the matching calculation row's cost per part by one plus the row's percentage. A
 * MultiBinding feeds both inputs to one of two private converters, so the cell follows both
 * sources. The converters return formatted text and work only one way.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos {
    internal class KalkulationszuschlagErstellenBearbeitenInfos : ListBearbeitenInfos {

        /// <summary>
        /// Keeps the calculation whose rows supply the per-part costs; the property is read only,
        /// so the column set is fixed for the life of this object.
        /// </summary>
        public KalkulationszuschlagErstellenBearbeitenInfos(CalculationWithTradeCalculationBase kalkulation) : this() {
            Kalkulation = kalkulation;
        }

        /// <summary>
        /// Without a calculation, Kalkulation stays null and GetColumns returns only the plain
        /// surcharge columns.
        /// </summary>
        public KalkulationszuschlagErstellenBearbeitenInfos() : base(new KalkulationszuschlagErstellenBearbeitenViewModel()) { }

        public CalculationWithTradeCalculationBase Kalkulation { get; }

        public override string SelectedValuePath => "ID";

        /// <summary>
        /// Builds the columns in display order; the null checks insert each computed column
        /// directly after its surcharge column, so the pairing depends on the order of these Add
        /// calls.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {
            List<AuswahlBaseColumnInfo> retVal = new List<AuswahlBaseColumnInfo>() {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("material"), "ZuschalgMaterial")
            };

            if(Kalkulation != null) {
                GetResultAuswahlBaseColInfo(retVal, AppEx.CurrentAppEx.FindString("material"), "ZuschalgMaterial", Kalkulation.CalcRowMaterial);
            }

            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("thirdPartyServices"), "ZuschalgFremdleistungen"));

            if (Kalkulation != null) {
                GetResultAuswahlBaseColInfo(retVal, AppEx.CurrentAppEx.FindString("thirdPartyServices"), "ZuschalgFremdleistungen", Kalkulation.CalcRowFremdleistung);
            }

            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("procurementCosts"), "ZuschalgBezugskosten"));

            if (Kalkulation != null) {
                GetResultAuswahlBaseColInfo(retVal, AppEx.CurrentAppEx.FindString("procurementCosts"), "ZuschalgBezugskosten", Kalkulation.CalcRowBezugskosten);
            }

            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("packaging"), "ZuschalgVerpackung"));

            if (Kalkulation != null) {
                GetResultAuswahlBaseColInfo(retVal, AppEx.CurrentAppEx.FindString("packaging"), "ZuschalgVerpackung", Kalkulation.CalcRowVerpackungskosten);
            }

            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("otherCosts"), "ZuschalgSontigeKosten"));

            if (Kalkulation != null) {
                GetResultAuswahlBaseColInfo(retVal, AppEx.CurrentAppEx.FindString("otherCosts"), "ZuschalgSontigeKosten", Kalkulation.CalcRowSonstigekosten);
            }

            // The wage result is not placed right after its surcharge; it comes after the hourly
            // cost column and also multiplies by the labor row's hours.
            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("wage"), "ZuschalgLohn"));
            retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("laborCostsHour"), "KostenArbeitsstunde"));

            if (Kalkulation != null) {
                // Three inputs: the list row's wage surcharge, and the cost per part and hours
                // from the labor-cost calculation row.
                BindingBase binding = new MultiBinding() {
                    Converter = KalkulationUndZuschlagLohnConverter.Instance,
                    Bindings = {
                        new Binding("ZuschalgLohn"),
                        new Binding("BerechneteKostenProTeil"){ Source=Kalkulation.CalcRowLohnkosten},
                        new Binding("Arbeitsstunden"){ Source=Kalkulation.CalcRowLohnkosten}            
                    }
                };
                retVal.Add(new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("laborCostsHour"), binding));
            }

            return retVal;
        }

        /// <summary>
        /// Appends one computed column: the first binding has no Source and reads the percentage
        /// from the list row, the second reads the cost per part from the given calculation row.
        /// </summary>
        private void GetResultAuswahlBaseColInfo(List<AuswahlBaseColumnInfo> addCol, string colName, string propertyZuschlag, TradeCalculationRow zeile) {
            BindingBase binding = new MultiBinding() {
                Converter = KalkulationUndZuschlagConverter.Instance,
                Bindings = {
                    new Binding(propertyZuschlag),
                    new Binding("BerechneteKostenProTeil"){ Source=zeile }
                }
            };
            addCol.Add(new AuswahlBaseColumnInfo(colName, binding));
        }

        private class KalkulationUndZuschlagConverter : System.Windows.Data.IMultiValueConverter {

            public static readonly KalkulationUndZuschlagConverter Instance = new KalkulationUndZuschlagConverter();

            /// <summary>
            /// values[0] is the surcharge percent and values[1] the per-part cost; without a cost
            /// the cell stays empty. Example: cost 10 and surcharge 20 give 10 × (20 / 100 + 1) =
            /// 10 × 1.2 = 12, then formatted with "F".
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                double zuschlag = (double)values[0];
                Core.Money? kalkulation = (Core.Money?)values[1];

                if (kalkulation == null) return null;

                return (kalkulation.Value * (((decimal)zuschlag / 100) + decimal.One)).ToString("F");
            }

            /// <summary>
            /// Columns using this converter only display values; writing back through them raises
            /// NotSupportedException.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
                throw new NotSupportedException();
            }
        }

        private class KalkulationUndZuschlagLohnConverter : System.Windows.Data.IMultiValueConverter {

            public static readonly KalkulationUndZuschlagLohnConverter Instance = new KalkulationUndZuschlagLohnConverter();

            /// <summary>
            /// Uses the same factor as the plain surcharge and also multiplies by the hours; a
            /// missing cost or missing hours leaves the cell empty. Example: cost 10, surcharge 20
            /// and 3 hours give 10 × 1.2 × 3 = 36.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                double zuschlag = (double)values[0];
                Core.Money? kalkulation = (Core.Money?)values[1];
                double? stunden = (double?)values[2];

                if (kalkulation == null || stunden == null) return null;

                return (kalkulation.Value * (((decimal)zuschlag / 100) + decimal.One) * (decimal)stunden.Value).ToString("F");
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
                throw new NotSupportedException();
            }
        }
    }
}
