/*
 * Edits the positions of one invoice (Rechnung) by specialising the generic article-position list
 * editor. The invoice's ID ties the parts together: it is the ParentID, the filter of the base
 * select and the RechnungID given to positions created from an article. Loading joins article,
 * calculation and supplier data. Editing opens a dialog that receives the whole list and the
 * invoice's customer ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class RechnungPositionListEditViewModel : ArtikelPositionKalkulationListEditViewModel<RechnungPosition>
    {
        public RechnungPositionListEditViewModel(Rechnung item)
        {
            Rechnung = item;
        }

        /// <summary>
        /// Without an invoice, a new empty Rechnung is used.
        /// </summary>
        public RechnungPositionListEditViewModel() : this(new Rechnung())
        {
        }

        public Rechnung Rechnung { get; private set; }

        protected override long? ParentID => Rechnung.ID;
        
        public override void InitForTesting()
        {
            DummyItem.UpdateWWSProperties(MySqlHandler.SelectSingleForCommandTesting<RechnungPosition>());
        }

        protected override RechnungPosition CreatePositionFromArtikel(Artikel artikel, RechnungPosition parent, IEnumerable<int> reservedPositionNumbers)
        {
            // New positions are stored under this invoice.
            var position = base.CreatePositionFromArtikel(artikel, parent, reservedPositionNumbers);
            position.RechnungID = Rechnung.ID;
            return position;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            // Only rows whose RechnungID equals this invoice's ID are selected.
            SelectBuilder sel = new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<RechnungPosition>(),
                From = TableName.FromMappableObject<RechnungPosition>(),
                Where = FieldValueComparer.FromMappableObject<RechnungPosition>("RechnungID", Data.SQL.Builder.Operator.Equal, Rechnung.ID, true)
            };
            // These calls join in article, calculation and supplier columns for each position.
            sel.AddArtikelSelectAndJoin<RechnungPosition>("ArtikelID", "ArtikelBezeichnung", "ArtikelVersorgungsnumer", "ArtikelTeilekennzeichnung", false);
            sel.AddKalkulationSelectAndJoin<RechnungPosition>("KalkulationID");
            sel.AddLieferantSelectAndJoin<RechnungPosition>("Lieferant", "LieferantName", true);
            return sel;
        }

        protected override ItemEditResult UpdateSelectedItem(ref RechnungPosition item, bool showKalkulationOnOpen)
        {
            // The dialog's detailed result becomes the outcome of the edit.
            return new RechnungPositionBearbeiten(item, Items, Rechnung.KundeID, showKalkulationOnOpen).ShowDialogDetailedResult();
        }

        protected override void WhileLoad(ObservableCollection<RechnungPosition> list)
        {
            // LoadMwSt runs for the Kalkulation of each loaded item in no fixed order, and all
            // calls finish before WhileLoad returns.
            Parallel.ForEach(list, item => PrintKalkulationHelper.LoadMwSt(item.Kalkulation));
        }
    }
}
