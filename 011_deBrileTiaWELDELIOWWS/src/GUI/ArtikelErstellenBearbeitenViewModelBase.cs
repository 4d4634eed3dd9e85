/*
 * Specializes the generic create/edit view model for article types. New items start with the
 * configured default unit. Item search joins the standard supplier's name and matches the text
 * against four article columns. Picking an item opens an article picker prefilled with the search
 * text.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using System;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class ArtikelErstellenBearbeitenViewModelBase<T> : ErstellenBearbeitenViewModelBase<T> where T : Artikel, new()
    {

        protected override T GetNewEmptyItem()
        {
            T item = (T)Activator.CreateInstance(typeof(T));

            item.MengeneinheitID = App.Config.SoftwareUsage.DefaultUnitType;
            return item;
        }

        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            var result = base.GetSearchItemcommand(str);
            result.AddLieferantSelectAndJoin<Artikel>("StandartLieferant", "StandartLieferantName", true);
            // The base filter stays as one branch of the OR, so a row matches if it satisfies the
            // base condition or the text matches any of the four columns.
            result.Where = new OrWhere() { result.Where,
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("Bezeichnung", str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("Versorgungsnummer", str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("TeilKennzeichnung", str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("Sachnummer", str),
            };

            return result;
        }

        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            var auswahl = new ArtikelAuswahl(false, false);
            auswahl.AuswahlInfos.ViewModel.SearchText = searchText;
            var res = auswahl.ShowDialog();
            // A cancelled or closed picker yields null instead of an ID.
            if (res == true)
                return auswahl.SelectedItem.ID;
            else
                return null;
        }
    }
}
