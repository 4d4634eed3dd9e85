/*
 * Lists tools, optionally narrowed to one supplier, one article, or both. The IDs given to the
 * constructor become equality filters on LagerLieferant and ArtikelID, and the select joins
 * article and supplier data so LieferantName is filled. Tools are created and edited in the
 * WerkzeugBearbeiten dialog, and a cancelled dialog changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Permissions;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class WerkzeugListEditViewModel : ListEditViewModelBase<Werkzeug, long>
    {
        private readonly long? artikelID;

        private readonly long? lieferantenID;

        /// <summary>
        /// Either ID may be null, and a null ID adds no filter for its column.
        /// </summary>
        public WerkzeugListEditViewModel(long? lieferantenID, long? artikelID)
        {
            this.lieferantenID = lieferantenID;
            this.artikelID = artikelID;
        }

        public WerkzeugListEditViewModel() : this(null, null)
        {
        }

        protected override bool InsertUsesAutoIncrementKey => true;

        /// <summary>
        /// The supplier ID takes precedence over the article ID. With supplier 5 and article 9 the
        /// parent is 5, with only article 9 it is 9, and with neither it is null.
        /// </summary>
        protected override long? ParentID => lieferantenID ?? artikelID;

        protected override Werkzeug CreateDummyItem()
        {
            var item = base.CreateDummyItem();
            item.Bezeichnung = "bezeichnung";
            return item;
        }

        protected override ItemEditResultWithItemCollection<Werkzeug> CreateNew()
        {
            var editDialog = new WerkzeugBearbeiten();
            // A cancelled or closed dialog yields null instead of an item.
            if (editDialog.ShowDialog() != true)
                return null;
            return editDialog.Werkzeug;
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // Starts from the base condition so its filters are kept, and the optional ones are
            // ANDed onto it.
            AndWhere where = new AndWhere { base.GetAdditionalSelectWhere() };
            if (lieferantenID != null)
                where.Add(FieldValueComparer.FromMappableObject<Werkzeug>(nameof(Werkzeug.LagerLieferant), Operator.Equal, lieferantenID));
            if (artikelID != null)
                where.Add(FieldValueComparer.FromMappableObject<Werkzeug>(nameof(Werkzeug.ArtikelID), Operator.Equal, artikelID));
            return where;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var select = base.GetBaseSelectCommand();
            select.AddArtikelSelectAndJoin<Werkzeug>(nameof(Werkzeug.ArtikelID), true);
            select.AddLieferantSelectAndJoin<Werkzeug>(nameof(Werkzeug.LagerLieferant), nameof(Werkzeug.LieferantName), true);
            return select;
        }

        protected override ItemEditResult UpdateSelectedItem(ref Werkzeug item)
        {
            var editDialog = new WerkzeugBearbeiten(item);
            return editDialog.ShowDialog() == true;
        }
    }
}
