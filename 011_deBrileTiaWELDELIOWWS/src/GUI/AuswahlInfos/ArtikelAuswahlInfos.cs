/*
 * Describes an article picker for a selection dialog. It builds an ArtikelListViewModel that
 * leaves out a caller-given set of item ids, returns ID as the selected value path, yields the
 * columns to show and supplies an ArtikelAuswahlFilter as the filter control. Each header text is
 * looked up through AppEx.CurrentAppEx.FindString.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    internal class ArtikelAuswahlInfos : Metro.Dialogs.AuswahlInfos
    {
        /// <summary>
        /// A null blacklist stays null because of the ?. operator, so ItemIDBlacklist is set to
        /// null rather than to an empty set. Otherwise the ids are copied with ToHashSet, so
        /// repeated ids collapse to one entry.
        /// </summary>
        public ArtikelAuswahlInfos(IEnumerable<long> blacklist)
            : base(new ArtikelListViewModel { ItemIDBlacklist = blacklist?.ToHashSet() })
        {
        }

        public override string SelectedValuePath
        {
            get { return "ID"; }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the sequence is enumerated. Each enumeration
        /// looks up every header again and builds new column objects and a new converter.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("itemNumber"), "ID");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partNumber"), "Sachnummer");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplyNumber"), "Versorgungsnummer");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partsIdentification"), "TeilKennzeichnung");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("standardSupplier"), "StandartLieferantName");
            // Endmontage is a bool, so it is shown through a BoolToStringConverter. The converter
            // maps true and false to the localized yes and no strings.
            yield return new AuswahlBaseColumnInfo(
                AppEx.CurrentAppEx.FindString("finalAssemblyRequired"),
                new Binding("Endmontage")
                {
                    Converter = new BoolToStringConverter
                                {
                                    TrueString = AppEx.CurrentAppEx.FindString("yes"),
                                    FalseString = AppEx.CurrentAppEx.FindString("no")
                                }
                });
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("unitType"), "MengeneinheitBezeichnung");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("storageLocation"), "Lagerort");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("parentItemCount"), "AnzahlOberartikel");
            yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("childItemCount"), "AnzahlUnterartikel");
        }

        protected override UIElement GetNewFilterElement()
        {
            return new ArtikelAuswahlFilter();
        }
    }
}
