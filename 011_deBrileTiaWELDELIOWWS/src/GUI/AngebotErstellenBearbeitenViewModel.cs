/*
 * Edits a quote (Angebot): it turns the quote into an order, prints the quote, its positions or
 * its supplier inquiries, and supplies the customer, contact person, search and selection hooks
 * that the generic base class calls. All commands work on the base class's Item and Positionen.
 * The create and print commands are enabled only when there is an item and its position list is
 * loaded and not empty. Long work runs inside ProgressDialog.Show, which hands its results out
 * through captured locals; questions and saves follow after Show returns. Creating an order moves
 * the status to AngebotAngenommen. Printing a priced quote in status Erstellt can move it to
 * AngebotVersendet, and both changes are stored through SaveCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Factories;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Printing;
using de.BrileTia.Printing.Controls;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.GUI;


namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class AngebotErstellenBearbeitenViewModel:AngebotAuftragErstellenBearbeitenViewModelBase<Angebot,AngebotPositionListEditViewModel,TextbausteinInAngebot>
    {
        private RelayICommand _CreateOrderCommand;
        public ICommand CreateOrderCommand
        {
            get
            {
                if (_CreateOrderCommand == null)
                    _CreateOrderCommand = new RelayICommand(delegate (object p)
                    {
                        // A null Item, null Positionen or null Items makes the lifted comparison
                        // false, so the command also needs a customer on the quote.
                        if (Item != null && Positionen?.Items?.Count > 0)
                            return Item.KundeID.HasValue;

                        return false;
                    }, delegate (object p)
                    {
                        AuftragErhaltenOverride auftragErhaltenOverride;
                        // The question is only asked when no position is already marked
                        // AuftragErhalten. Yes marks all positions, No marks none, and Cancel does
                        // not abort: the order is still created, with the positions left
                        // unchanged.
                        if (!Positionen.Items.Contains(i => i.AuftragErhalten))
                        {
                            var choise = MetroMessageBox.Show(AppEx.AppFindString("offerToOrderNoItemsWithOrderStatusWhichItemsQuestion"), AppEx.AppFindString("order"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question, yesText: AppEx.AppFindString("all"), noText: AppEx.AppFindString("none"));
                            if (choise == MessageBoxResult.Yes)
                                auftragErhaltenOverride = AuftragErhaltenOverride.SetToAuftragErhalten;
                            else if (choise == MessageBoxResult.No)
                                auftragErhaltenOverride = AuftragErhaltenOverride.SetToNoAuftragErhalten;
                            else
                                auftragErhaltenOverride = AuftragErhaltenOverride.DoNotChange;
                        }
                        else
                        {
                            auftragErhaltenOverride = AuftragErhaltenOverride.DoNotChange;
                        }

                        // Both locals are set inside the progress callback and read after Show
                        // returns.
                        long? auftragID = null;
                        bool save = false;
                        ProgressDialog.Show(delegate (ProgressDialog dlg, Dispatcher d)
                        {
                            var a = AuftragFactory.CreateOrUpdateAuftragFromAngebot(dlg, Item, auftragErhaltenOverride);
                            auftragID = a.ID;
                            // The save flag is raised only for a real status change, so an already
                            // accepted quote is not saved again.
                            if (Item.Status != AngebotStatus.AngebotAngenommen)
                            {
                                Item.Status = AngebotStatus.AngebotAngenommen;
                                save = true;
                            }
                            // Null makes the list load the positions again from the database on the
                            // next read, so it shows the AuftragID and AuftragErhalten the factory wrote.
                            Positionen.Items = null;
                        }, true);
                        // The ID of the order that was created or updated goes to the order
                        // window.
                        AppEx.CurrentAppEx.SendCommandToWindow<AuftragErstellenBearbeiten>(auftragID);
                        // The save runs outside the progress dialog, and only when the status was
                        // changed above.
                        if (save)
                            SaveCommand.ExecuteIfEnabled();
                    });

                return _CreateOrderCommand;
            }
        }

        /// <summary>
        /// When true, GetNewEmptyItem refuses to create a new quote.
        /// </summary>
        public bool IsRueckmeldungEintragen { get { return _IsRueckmeldungEintragen; } set { _IsRueckmeldungEintragen = value; RaisePropertyChanged("IsRueckmeldungEintragen"); } }

        /// <summary>
        /// The comparison with true turns a missing Item into false.
        /// </summary>
        public override bool ItemHasKunde => Item?.KundeID.HasValue == true;

        private RelayICommand<PrintFlags?> _PrintOfferCommand;
        public ICommand PrintOfferCommand
        {
            get
            {
                if (_PrintOfferCommand == null)
                    _PrintOfferCommand = new RelayICommand<PrintFlags?>(delegate (PrintFlags? p) { return p.HasValue && Item != null && Positionen?.Items?.Count > 0; }, delegate (PrintFlags? p)
                    {
                        Print(p, PrintFormKey.Angebot);
                    });

                return _PrintOfferCommand;
            }
        }

        private RelayICommand<PrintFlags?> _PrintOfferPositionsCommand;
        public ICommand PrintOfferPositionsCommand
        {
            get
            {
                if (_PrintOfferPositionsCommand == null)
                    _PrintOfferPositionsCommand = new RelayICommand<PrintFlags?>(delegate (PrintFlags? p) { return p.HasValue && Item != null && Positionen?.Items?.Count > 0; }, delegate (PrintFlags? p)
                    {
                        Print(p, PrintFormKey.AngebotPositionen);
                    });

                return _PrintOfferPositionsCommand;
            }
        }

        private RelayICommand _RemoveKundeCommand;
        public ICommand RemoveKundeCommand
        {
            get
            {
                if (_RemoveKundeCommand == null)
                    _RemoveKundeCommand = new RelayICommand(delegate (object p)
                    {
                        if (Item != null)
                            return Item.KundeID != 0;

                        return false;
                    }, delegate (object p)
                    {
                        // The ID and the shown name are cleared together so they cannot disagree.
                        Item.KundeID = null;
                        Item.KundenName = null;
                    });

                return _RemoveKundeCommand;
            }
        }

        private RelayICommand _PrintSupplierInquiriesCommand;
        /// <summary>
        /// Enabled once the offer's positions are loaded; the inquiries are read when it runs.
        /// </summary>
        public ICommand PrintSupplierInquiriesCommand => _PrintSupplierInquiriesCommand ?? (_PrintSupplierInquiriesCommand = new RelayICommand(p => Item != null && Positionen?.Items?.Count > 0, p => PrintSupplierInquiries()));

        private bool _IsRueckmeldungEintragen;

        protected override void ChangeKundeCommandSetKundeIDAndName(Angebot item, long id, string name)
        { 
            // The customer's ID and display name are set as a pair.
            item.KundeID = id;
            item.KundenName = name;
        }

        protected override long? GetKundenID() => Item?.KundeID;

        protected override Angebot GetNewEmptyItem()
        {
            // No blank quote can be created while IsRueckmeldungEintragen is set.
            if (IsRueckmeldungEintragen)
                throw new InvalidOperationException();

            // DateTime.Now is read twice, so the two dates can differ by a few ticks.
            var item = new Angebot
            {
                AnfrageDatum = DateTime.Now,
                ErfassungsDatum = DateTime.Now
            };
            return item;
        }

        protected override AngebotPositionListEditViewModel GetPositionViewModel(Angebot item)
        {
            return new AngebotPositionListEditViewModel(item, this);
        }

        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            // The base search is extended with joins that fill KundenName and
            // AnsprechpartnerBezeichnung for the search results.
            var sb = base.GetSearchItemcommand(str);
            sb.AddKundeSelectAndJoin<Angebot>("KundeID", "KundenName", true);
            sb.AddAnsprechpartnerSelectAndJoin<Angebot>("AnsprechpartnerBezeichnung", true);
            return sb;
        }

        protected override void SelectContactPersonCommandSetContactpersonIDAndName(Angebot item, long? iD, string bezeichnung)
        {
            item.AnsprechpartnerID = iD;
            item.AnsprechpartnerBezeichnung = bezeichnung;
        }

        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            var angebotAuswahl = new AngebotAuswahl();
            angebotAuswahl.AuswahlInfos.ViewModel.SearchText = searchText;
            // Only a dialog result of true returns an ID; a cancelled or closed dialog gives null.
            if (angebotAuswahl.ShowDialog() == true)
                return angebotAuswahl.SelectedItem.ID;

            return null;
        }

        protected override long? TakeAdressFromKundeGetKundeID() => Item.KundeID;

        private int? GetExistingOrderID()
        {
            // The query joins Angebot.ID to Auftrag.AngebotID for the current quote and returns
            // the ID of at most one order.
            var cmd = new SelectBuilder()
            {
                Fields = Field.FromMappableObject<Auftrag>("ID"),
                From = JoinBuilder.FromMappableObject<Angebot, Auftrag>(left: "ID", right: "AngebotID"),
                Where = FieldValueComparer.FromMappableObject<Angebot>(nameof(Angebot.ID), value: Item.ID),
                Limit = new Limit(1)
            };
            return ConnectionHandler.SqlExecuteScalar<int?>(cmd);
        }

        private void Print(PrintFlags? flags, PrintFormKey formKey)
        {
            bool askForStatusUpdate = false;
            ProgressDialog.Show(delegate (ProgressDialog dlg, Dispatcher d)
            {
                var pd = PrintFormHelper.PreparePrint<Angebot, AngebotAuftragPosition, PrintAngebot, PrintAngebotAuftragPosition>(dlg, d, formKey, Item, Positionen.Items, flags, AppEx.AppFindString("offer"), Item.AngebotAuftragNummer?.ToString());
                // When PreparePrint gives null, askForStatusUpdate stays false, so the status
                // question below is skipped.
                if (pd == null)
                    return;

                PrintAngebotHelper.LoadPrintData(pd.Item);
                PrintAngebotAuftragPositionHelper.LoadPrintData(pd.Positions);
                // A total row is appended only when there are positions, so an empty list gets no
                // total.
                if (pd.Positions.Count > 0)
                    pd.Positions.Add(pd.Positions.ToTotalCoastItem());

                pd.ShowListPageDocumentPaginatorPeview<XAMLListPage>(DateTime.Now);
                // For example, a quote with one position that has a PriceValue sets the flag. If
                // that quote is in status Erstellt, the user is then asked to move it to
                // AngebotVersendet.
                askForStatusUpdate = pd.Positions != null && pd.Positions.Contains(i => i.Kalkulation.PriceValue != null);
            }, true);

            // The question is asked after the progress dialog has closed, and only for quotes
            // still in status Erstellt.
            if (askForStatusUpdate && Item.Status == AngebotStatus.Erstellt)
            {
                if (MetroMessageBox.Show(AppEx.AppFindString("changeStatusOnXFromYToZQuestion", AppEx.AppFindString("offer"), Item.Status.GetDescription(), AngebotStatus.AngebotVersendet.GetDescription()), AppEx.AppFindString("status"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    Item.Status = AngebotStatus.AngebotVersendet;
                    // Saves right away so the status change to AngebotVersendet is stored without a
                    // separate save.
                    SaveCommand.ExecuteIfEnabled();
                }
            }
        }

        /// <summary>
        /// Prints the supplier inquiries of the offer: one entry per supplier with its inquired
        /// positions is loaded with the stored forms of key Liferantenanfragen, the user chooses
        /// suppliers, positions and forms, and each chosen supplier's document goes to the preview,
        /// all in one document or one after the other.
        /// </summary>
        private void PrintSupplierInquiries()
        {
            // The list stays null if the callback stops before its last line, for example at the
            // empty-list check. The check below then ends the command before the selection window
            // opens.
            List<LieferantenAnfragePrintInfo> infos = null;
            ProgressDialog.Show(delegate (ProgressDialog dlg, Dispatcher d)
            {
                dlg.Title = AppEx.AppFindString("supplierInquiries");
                dlg.IsIndeterminate = true;
                // Without stored forms the forms are chosen per supplier in the selection window.
                var forms = PrintFormHelper.GetDefaultFormFromSettings(PrintFormKey.Liferantenanfragen) ?? new PrintFormSelectionData(PrintFormKey.Liferantenanfragen);
                var loaded = LieferantenAnfragePrintInfo.Load(Item, Positionen.Items, forms);
                // An offer without supplier inquiries ends here with the nothing-to-print message.
                PrintFormHelper.CheckIfPositionListIsEmpty(loaded);
                foreach (var info in loaded)
                    info.PrintStreamInfo = PrintFormHelper.LoadDruckFormularsIntoPrintInfo(info.SelectedPrintForms);
                // The list is assigned only after every entry has its forms loaded, so the
                // selection window never gets a partly loaded list.
                infos = loaded;
            }, true);

            if (infos == null)
                return;
            var auswahl = new LieferantenanfragenDruckenFormAuswahl(infos);
            if (auswahl.ShowDialog() != true)
                return;
            // The choice is read before the second progress dialog, whose callback uses it.
            var showInSingleDocument = auswahl.ShowInSingleDocument;

            ProgressDialog.Show(delegate (ProgressDialog dlg, Dispatcher d)
            {
                dlg.Title = AppEx.AppFindString("supplierInquiries");
                dlg.IsIndeterminate = true;
                // The same timestamp goes into every document and into the stored print date, so
                // all of them match.
                var now = DateTime.Now;
                var documents = new List<LSDocumentPaginator>();
                // Only the IDs of positions that actually went into a document are collected, so
                // only those get a print date.
                var printed = new List<long>();
                foreach (var info in infos)
                {
                    // A supplier left out, without positions to print or without a document form
                    // prints nothing.
                    if (info.IncludeInPrint && info.HasPositionsToPrint && info.PrintStreamInfo != null)
                    {
                        // Within an included supplier, only the positions marked IncludeInPrint
                        // are printed.
                        var positions = info.Positions.FindItems(i => i.IncludeInPrint);
                        documents.Add(PrintFormHelper.CreateListPageDocumentPaginator<PrintLieferantenanfage, PrintLieferantenanfragePosition, XAMLListPage>(info.PrintStreamInfo, info.Lieferantenanfage, positions, now, PrintFormHelper.MakeDocumentFileName(AppEx.AppFindString("supplierInquiry"), info.Lieferantenanfage.Name), PrintFormKey.Liferantenanfragen));
                        printed.AddRange(positions.Select(i => i.LieferantenanfrageID));
                    }
                }
                // When every supplier was skipped, this check ends the run before anything is
                // previewed or stored.
                PrintFormHelper.CheckIfPositionListIsEmpty(documents);

                // The merged document is named after the quote number; otherwise each supplier's
                // document opens in its own preview.
                if (showInSingleDocument)
                    PrintFormHelper.ShowPeview(new MergedLSDocumentPaginator(new DocumentProperties() { Date = now, Name = PrintFormHelper.MakeDocumentFileName(AppEx.AppFindString("supplierInquiries"), Item.AngebotAuftragNummer?.ToString()), GroupName = PrintFormKey.Liferantenanfragen.ToString() }, documents));
                else
                    documents.ForEach(PrintFormHelper.ShowPeview);
                // The printed inquiries keep the print date, so the next print leaves them unmarked.
                PrintFormHelper.StorePrintDate<Lieferantenanfrage>(nameof(Lieferantenanfrage.LastPrintDate), now, printed);
            }, true);
        }
    }
}
