/*
 * Describes a selection list of supplier requests for one order position. The constructor passes
 * the parent position and the other positions to LieferantenanfrageListEditViewModel and keeps the
 * parent for GetColumns. GetColumns yields its columns lazily and adds a requested-amount column
 * only when a parent exists. GetNewFilterElement supplies the filter panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using de.BrileTia.WELDELIO.WWS.GUI.Converter;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    class LieferantenAnfrageAuswahlInfos : Metro.Dialogs.AuswahlInfos
    {
        public LieferantenAnfrageAuswahlInfos(
            AngebotAuftragPosition parent,
            IEnumerable<AngebotAuftragPosition> allOtherItems
            ) : base(new LieferantenanfrageListEditViewModel(parent, allOtherItems))
        {

            // Must be set here because GetColumns reads it; the property is get-only, so it cannot
            // change afterwards.
            AngebotAuftragPosition = parent;
        }

        public AngebotAuftragPosition AngebotAuftragPosition { get; }

        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// This is an iterator, so nothing is built until the result is enumerated. Each
        /// enumeration creates new column objects and checks the parent again. With a parent there
        /// are eleven columns, without one there are ten.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            yield return new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("supplierNumber"), 
                    "LieferantID");
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("supplier"), 
                    "LieferantName");
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("requestDate"), 
                    new Binding("AnfrageDatum")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        });
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("feedbackDate"), 
                    new Binding("RueckmeldeDatum")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        });
            yield return new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("validUntill"), 
                    new Binding("GueltigBis")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        });

            // The binding Source is the parent position, not the row, so every row shows the
            // parent's Anfragemenge; if the parent requests 50, each line shows 50.
            if(AngebotAuftragPosition != null)
                yield return new AuswahlBaseColumnInfo(
                        AppEx.AppFindString("requestedAmount"), 
                        new Binding("Anfragemenge")
                            {
                                Source = AngebotAuftragPosition
                            }); 
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("amount"), 
                    new Binding("Kalkulation.Menge"));
            // Unit cost goes through the nullable-money converter singleton rather than a plain
            // path.
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("unitCost"), 
                    new Binding("Kalkulation.RetailPricePerUnitNetto")
                        {
                            Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance
                        });
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("deliveryTimeDays"), 
                    "LieferzeitTage");
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("offerNumber"), 
                    "KennzeichenLieferant");
            yield return new AuswahlBaseColumnInfo( 
                    AppEx.AppFindString("foreignPosition"),
                    "Fremdposition");
        }

        /// <summary>
        /// Returns a new LieferantenanfragenFilter on each call.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new LieferantenanfragenFilter();
        }
    }

}
