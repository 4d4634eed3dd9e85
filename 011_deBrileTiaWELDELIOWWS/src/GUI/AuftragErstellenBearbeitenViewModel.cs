using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Factories;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// View model for a single order: customer and contact person, searching orders and printing
    /// the order, its positions, the order confirmation and a position's work plan.
    /// </summary>
    class AuftragErstellenBearbeitenViewModel : AngebotAuftragErstellenBearbeitenViewModelBase<Auftrag, AuftragPositionListEditViewModel, TextbausteinInAuftrag>
    {
        private RelayICommand<PrintFlags?> _PrintCommand;
        /// <summary>
        /// The parameter carries the print flags; without flags, a loaded item or positions,
        /// printing is disabled.
        /// </summary>
        public ICommand PrintCommand => _PrintCommand ?? (_PrintCommand = new RelayICommand<PrintFlags?>(CanPrint, p => Print(p, PrintFormKey.Auftrag, "assignment")));

        private RelayICommand<PrintFlags?> _PrintPositionsCommand;
        public ICommand PrintPositionsCommand => _PrintPositionsCommand ?? (_PrintPositionsCommand = new RelayICommand<PrintFlags?>(CanPrint, p => Print(p, PrintFormKey.AuftragPositionen, "assignmentPositions")));

        private RelayICommand<PrintFlags?> _PrintConfirmationCommand;
        /// <summary>
        /// The order confirmation uses the title key "offerConfirmation".
        /// </summary>
        public ICommand PrintConfirmationCommand => _PrintConfirmationCommand ?? (_PrintConfirmationCommand = new RelayICommand<PrintFlags?>(CanPrint, p => Print(p, PrintFormKey.AuftragBestaetigung, "offerConfirmation")));

        private RelayICommand<AngebotAuftragPosition> _PrintArbeitsplanCommand;
        /// <summary>
        /// Prints the work plan of the position passed as parameter.
        /// </summary>
        public ICommand PrintArbeitsplanCommand => _PrintArbeitsplanCommand ?? (_PrintArbeitsplanCommand = new RelayICommand<AngebotAuftragPosition>(p => Item != null && p != null, p => Item.PrintArbeitsplan(p, AppEx.AppFindString("workPlan"))));

        /// <summary>
        /// A KundeID of 0 counts as no customer, which disables the contact person and address
        /// commands.
        /// </summary>
        public override bool ItemHasKunde => Item != null && Item.KundeID != 0;

        protected override void ChangeKundeCommandSetKundeIDAndName(Auftrag item, long id, string name)
        {
            item.KundeID = id;
            item.KundeName = name;
        }

        protected override long? GetKundenID() => Item?.KundeID;

        protected override Auftrag GetNewEmptyItem()
        {
            var item = AuftragFactory.CreateEmpty<Auftrag>();
            // Marks the shared offer/order object as an order.
            item.Type = AngebotAuftragType.Auftrag;
            return item;
        }

        protected override AuftragPositionListEditViewModel GetPositionViewModel(Auftrag item)
        {
            return new AuftragPositionListEditViewModel(item);
        }

        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            var sb = base.GetSearchItemcommand(str);
            // The order's view under the table's name also gives the first and last expected
            // delivery dates of its positions.
            sb.From = ViewUnderTableName;
            sb.AddKundeSelectAndJoin<Auftrag>(nameof(Auftrag.KundeID), nameof(Auftrag.KundeName), true);
            sb.AddAnsprechpartnerSelectAndJoin<Auftrag>(nameof(Auftrag.AnsprechpartnerBezeichnung), true);
            return sb;
        }

        protected override void SelectContactPersonCommandSetContactpersonIDAndName(Auftrag item, long? iD, string bezeichnung)
        {
            item.AnsprechpartnerID = iD;
            item.AnsprechpartnerBezeichnung = bezeichnung;
        }

        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            var auftragAuswahl = new AuftragAuswahl();
            auftragAuswahl.AuswahlInfos.ViewModel.SearchText = searchText;
            // Returns null when the dialog is not confirmed.
            if (auftragAuswahl.ShowDialog() == true)
                return auftragAuswahl.SelectedItem.ID;

            return null;
        }

        /// <summary>
        /// Only called through TakeAdressFromKundeCommand, whose CanExecute requires a loaded item
        /// with a customer.
        /// </summary>
        protected override long? TakeAdressFromKundeGetKundeID() => Item.KundeID;

        /// <summary>
        /// A null list or null items compare false, so printing stays disabled.
        /// </summary>
        private bool CanPrint(PrintFlags? p) => p.HasValue && Item != null && Positionen?.Items?.Count > 0;

        private void Print(PrintFlags? flags, PrintFormKey formKey, string titleKey)
        {
            // flags.Value relies on CanPrint having required a value.
            Item.Print(Positionen.Items, flags.Value, formKey, AppEx.AppFindString(titleKey));
        }
    }
}
