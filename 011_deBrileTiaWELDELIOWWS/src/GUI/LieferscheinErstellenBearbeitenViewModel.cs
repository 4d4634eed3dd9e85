/*
 * Runs the create/edit screen for a Lieferschein: loading, saving and searching come from the
 * generic base class, and this class adds a position list, a shipping-type list and commands that
 * work on the loaded Item. Positionen is rebuilt on every load: PreLoad clears it and PostLoad
 * builds a new list for the new Item, so code that uses it checks for null or loading first. The
 * slower commands run inside ProgressDialog.Show, build SQL through the builder classes, run it
 * with the static ConnectionHandler helpers, and pass changes to bound collections through the
 * dialog's dispatcher delegate d. Item.Status moves in three places: printing turns Erstellt into
 * Gedruckt, a new partial invoice sets ZwischenrechnungErstellt and saves, and setting Gesendet
 * stamps the shipping date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.GUI.ViewModel;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using static de.BrileTia.Data.ConnectionHandler;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Metro.Dialogs.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Core;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Item, IsItemInsertedIntoDatabase and SaveCommand come from the base class; the type
    /// arguments tie it to Lieferschein and to its text modules, TextbausteinInLieferschein.
    /// </summary>
    class LieferscheinErstellenBearbeitenViewModel : ErstellenBearbeitenTextBausteineViewModelBase<Lieferschein, TextbausteinInLieferschein>
    {
        #region Property

        #region Positionen
        /// <summary>
        /// Holds a different instance for each loaded note and is null between PreLoad and
        /// PostLoad; the setter raises PropertyChanged so bindings switch to the new list.
        /// </summary>
        public LieferscheinPositionListEditViewModel Positionen
        {
            get
            {
                return _Positionen;
            }
            set
            {
                _Positionen = value;
                RaisePropertyChanged(nameof(Positionen));
            }
        }
        private LieferscheinPositionListEditViewModel _Positionen;
        #endregion

        #region Versandarten

        /// <summary>
        /// Created on first read only, so the create-new entry is added once and the ItemAddedEvent
        /// handler is attached once; a shipping type created from this list is then set on the
        /// current Item.
        /// </summary>
        public VersandartListEditViewModel Versandarten
        {
            get
            {
                if (_Versandarten == null)
                {
                    _Versandarten = new VersandartListEditViewModel();
                    _Versandarten.AddCreateNewEntryEntry();
                    _Versandarten.ItemAddedEvent += Versandarten_ItemAdded;
                }
                return _Versandarten;
            }
        }
        VersandartListEditViewModel _Versandarten;
        #endregion

        #endregion

        #region Commands

        #region AddRemainingCommand
        /// <summary>
        /// Enabled only after Item is stored. For each order position with free quantity it adds a
        /// note position that takes up exactly that free quantity.
        /// </summary>
        public ICommand AddRemainingCommand
        {
            get
            {
                if (_AddRemainingCommand == null)
                {
                    _AddRemainingCommand = new RelayICommand(p => Item != null && IsItemInsertedIntoDatabase, p =>
                    {
                        ProgressDialog.Show((dlg, d) =>
                        {
                            dlg.Title = AppEx.CurrentAppEx.FindString("add");

                            // The query from GetAuftragPositionMengeUsedSelectBuilder returns
                            // every position of Item's order, each with the delivered sum from all
                            // note positions that point to it.
                            var posMenge = SqlExecuteMapAll<List<AuftragPositionMengeUsed>, AuftragPositionMengeUsed>(GetAuftragPositionMengeUsedSelectBuilder());

                            // The bar counts all order positions, including ones skipped below, so
                            // it still reaches Max.
                            dlg.Max = posMenge.Count;

                            for (int i = 0; i < posMenge.Count; i++)
                            {
                                dlg.Increment();

                                if (posMenge[i].MengeFree > 0) //Ist Bestellt_von_Lager ja nie größer als Menge
                                {
                                    // The new position is built from the order-position row; only
                                    // Menge and Position are overwritten next.
                                    var pos = Positionen.CreatePositionFromAuftragPosition(posMenge[i]);

                                    pos.Menge = posMenge[i].MengeFree;
                                    // The number is taken from the positions already in
                                    // Positionen.Items.
                                    pos.Position = Positionen.Items.GetNextPositionNumber();

                                    // The position is written to the database at once, not through
                                    // SaveCommand, and the returned ID is kept on the object
                                    // before it is shown.
                                    pos.ID = SqlExecuteNonQuery(pos.ToInsertBuilder());

                                    // Positionen.Items is changed through the dialog's delegate d
                                    // rather than directly from the progress work.
                                    d.Invoke(() =>
                                    {
                                        Positionen.Items.Add(pos);
                                    });
                                }
                            }

                        }, true);
                    });
                }
                return _AddRemainingCommand;
            }
        }
        RelayICommand _AddRemainingCommand;
        #endregion

        #region ClearShippingDateCommand
        /// <summary>
        /// Only clears Versanddatum on Item; nothing is written until the note is saved.
        /// </summary>
        public ICommand ClearShippingDateCommand
        {
            get
            {
                if (_ClearShippingDateCommand == null)
                {
                    _ClearShippingDateCommand = new RelayICommand(
                        p => Item != null,
                        p => {
                            Item.Versanddatum = null;
                        });
                }
                return _ClearShippingDateCommand;
            }
        }
        RelayICommand _ClearShippingDateCommand;
        #endregion
        #region CreateTeilrechnungCommand
        /// <summary>
        /// Opens the invoice for this note, creating it first if none exists. Enabled only when the
        /// note is stored, since the lookup and the new invoice use Item.ID.
        /// </summary>
        public ICommand CreateTeilrechnungCommand
        {
            get
            {
                if (_CreateTeilrechnungCommand == null)
                {
                    _CreateTeilrechnungCommand = new RelayICommand(
                        p => Item != null && IsItemInsertedIntoDatabase,
                        p => {
                            // Declared outside the dialog action so the code after
                            // ProgressDialog.Show can read what the action set.
                            long? rechnungID = null;

                            bool save = false;

                            ProgressDialog.Show((dlg, d) =>
                            {
                                dlg.Title = AppEx.AppFindString("bill");

                                // An invoice counts as existing when both AuftragID and
                                // LieferscheinID match this note.
                                var select_exits = new SelectBuilder()
                                {
                                    Fields = Field.FromMappableObject<Rechnung>("ID", true),
                                    From = TableName.FromMappableObject<Rechnung>(),
                                    Where = new AndWhere()
                                    {
                                        FieldValueComparer.FromMappableObject<Rechnung>("AuftragID", Operator.Equal, Item.AuftragID),
                                        FieldValueComparer.FromMappableObject<Rechnung>("LieferscheinID", Operator.Equal, Item.ID)
                                    }
                                };

                                rechnungID = SqlExecuteScalar<long?>(select_exits);

                                // When an invoice already exists, nothing is created; the code
                                // below only opens it.
                                if(rechnungID == null)
                                {
                                    // Without the createBill permission the action returns early:
                                    // rechnungID stays null, save stays false and the status is
                                    // left alone.
                                    if (!PermissionManager.Current.UserHasPermission(typeof(RechnungBearbeiten), "createBill"))
                                        return;

                                    // The invoice is dated now and takes order, note and customer
                                    // from Item; the address is copied next.
                                    var r = new Rechnung()
                                    {
                                        LieferscheinID = Item.ID,
                                        AuftragID = Item.AuftragID,
                                        Datum = DateTime.Now,
                                        KundeID =  Item.KundeID,
                                        KundeName = Item.KundeName
                                    };

                                    Item.CopyAdresseTo(r);

                                    // Payment terms are read through the customer's relation, so a
                                    // customer without terms gives zb == null.
                                    var zb = SqlExecuteMapSingle<ZahlungsBedingung>(new SelectBuilder()
                                    {
                                        Fields = TableName.FromMappableObject<ZahlungsBedingung>(),
                                        From = JoinBuilder.FromMappableRelation<Kunde, ZahlungsBedingung>(Join.Inner),
                                        Where = FieldValueComparer.FromMappableObject<Kunde>("ID", Operator.Equal, Item.KundeID)
                                    }
                                    );


                                    // Due dates count from the invoice date: Tage 30 makes
                                    // FaelligAm 30 days after Datum, and TageSkonto 10 puts
                                    // SkontoDueOn 10 days after it. Missing values leave those
                                    // fields unset.
                                    if (zb != null)
                                    {
                                        r.ZahlungsbedingungKuerzel = zb.Kuerzel;
                                        if (zb.Tage != null)
                                            r.FaelligAm = r.Datum.AddDays(zb.Tage.Value);
                                        if (zb.TageSkonto != null)
                                            r.SkontoDueOn = r.Datum.AddDays(zb.TageSkonto.Value);
                                    }

                                    r.SetCreateInfo();

                                    // The insert returns the new key, and later inserts link to
                                    // it; without a key the action stops with an exception.
                                    rechnungID = SqlExecuteNonQuery(r.ToInsertBuilder());

                                    if (rechnungID == null)
                                        throw new InvalidOperationException("not inserted");

                                    // Reads the stored positions of this note, not
                                    // Positionen.Items, so the invoice lists what is in the
                                    // database.
                                    var poss = SqlExecuteMapAll<List<LieferscheinPosition>, LieferscheinPosition>(
                                        new SelectBuilder()
                                        {
                                            Fields = Field.All,
                                            From = TableName.FromMappableObject<LieferscheinPosition>(),
                                            Where = FieldValueComparer.FromMappableObject<LieferscheinPosition>("LieferscheinID", Operator.Equal, Item.ID)
                                        }
                                    );

                                    // One builder is reused; its Where is replaced for each note
                                    // position before it runs.
                                    var select_angebotPos = new SelectBuilder()
                                    {
                                        Fields = TableName.FromMappableObject<AngebotAuftragPosition>(),
                                        From = TableName.FromMappableObject<AngebotAuftragPosition>(),
                                    };

                                    select_angebotPos.AddKalkulationSelectAndJoin<AngebotAuftragPosition>("KalkulationID");

                                    foreach (var item in poss)
                                    {
                                        select_angebotPos.Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Operator.Equal, item.AngebotAuftragPositionID);

                                        var angpos = SqlExecuteMapSingle<AngebotAuftragPosition>(select_angebotPos);

                                        // Article, quality check and supplier come from the
                                        // order position.
                                        var rechpos = new RechnungPositionBase()
                                        {
                                            ArtikelID = angpos.ArtikelID,
                                            AngebotAuftragPositionID = item.AngebotAuftragPositionID,
                                            Freitext = item.Freitext,
                                            GuetePruefung = angpos.GuetePruefung,
                                            Lieferant = angpos.Lieferant,
                                        };

                                        // The calculation is copied from the order position, then
                                        // Menge is set to the note quantity; an order calculation
                                        // for 10 with a note position of 4 gives an invoice
                                        // calculation for 4.
                                        angpos.CopyKalkulationTo(rechpos);

                                        rechpos.Kalkulation.Menge = item.Menge;
                                        rechpos.Position = item.Position;
                                        rechpos.RechnungID = rechnungID.Value;

                                        // The calculation row goes in first so its new ID is on
                                        // rechpos before the position row is inserted.
                                        rechpos.KalkulationID = SqlExecuteNonQuery(rechpos.Kalkulation.ToInsertBuilder());
                                        SqlExecuteNonQuery(rechpos.ToInsertBuilder());
                                    }
                                    // Set only at the end of a full creation, so an early return
                                    // or an exception leaves the note status unchanged.
                                    save = true;
                                }

                            }, true);

                            // Only a newly created invoice changes the note's status and saves it;
                            // reopening an existing one does not.
                            if (save)
                            {
                                Item.Status = LieferscheinStatus.ZwischenrechnungErstellt;
                                SaveCommand.ExecuteIfEnabled();
                            }

                            // Runs whether the invoice was found, created or not made, and passes
                            // rechnungID as it stands.
                            AppEx.CurrentAppEx.SendCommandToWindow<RechnungBearbeiten>(rechnungID);
                        });
                }
                return _CreateTeilrechnungCommand;
            }
        }
        RelayICommand _CreateTeilrechnungCommand;
        #endregion
        #region OpenOrderCommand
        /// <summary>
        /// Opens the order window for Item.AuftragID.
        /// </summary>
        public ICommand OpenOrderCommand
        {
            get
            {
                if (_OpenOrderCommand == null)
                {
                    _OpenOrderCommand = new RelayICommand(p => Item != null, p =>
                    {
                        AppEx.CurrentAppEx.SendCommandToWindow<AuftragErstellenBearbeiten, long>(Item.AuftragID);
                    }
                    );
                }
                return _OpenOrderCommand;
            }
        }
        RelayICommand _OpenOrderCommand;
        #endregion
        #region PrintCommand

        /// <summary>
        /// Takes a PrintFlags? argument and is enabled only with flags, an Item and a fully loaded
        /// position list, because the print data is built from Positionen.Items.
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                if (_PrintCommand == null)
                {
                    _PrintCommand = new RelayICommand<PrintFlags?>(p => p != null && Item != null && Positionen != null && !Positionen.IsLoading, p =>
                    {
                        ProgressDialog.Show((dlg, d) =>
                        {
                            // PreparePrint returns null when printing should not go on, and the
                            // rest is then skipped.
                            var printData = PrintFormHelper.PreparePrint<Lieferschein, LieferscheinPosition, PrintLieferschein, PrintLieferscheinPosition>(dlg, d, PrintFormKey.Lieferschein, Item, Positionen.Items, p, AppEx.CurrentAppEx.FindString("deliveryNote"), Item.ID.ToString());

                            if (printData == null)
                                return;

                            // The offer is found through the order's AngebotID, since the note
                            // itself only holds AuftragID.
                            printData.Item.Angebot = SqlExecuteMapSingle<Angebot>(new SelectBuilder()
                            {
                                Fields = TableName.FromMappableObject<Angebot>(),
                                From = new JoinBuilder()
                                {
                                    Left = TableName.FromMappableObject<Angebot>(),
                                    Join = Join.Inner,
                                    Right = TableName.FromMappableObject<Auftrag>(),
                                    On = FieldComparer.FromMappableObject<Angebot, Auftrag>("ID", Operator.Equal, "AngebotID")
                                },
                                Where = FieldValueComparer.FromMappableObject<Auftrag>("ID", Operator.Equal, printData.Item.AuftragID, true)
                            });

                            // The Auftrag is read without a null check, because its
                            // AnsprechpartnerID is read just below.
                            printData.Item.Auftrag = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Auftrag>(printData.Item.AuftragID);

                            printData.Item.Kunde = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Kunde>(printData.Item.KundeID);

                            // Contact person and shipping type are loaded only when their IDs are
                            // set; otherwise those print properties are left unset.
                            if(printData.Item.Auftrag.AnsprechpartnerID != null)
                                printData.Item.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(printData.Item.Auftrag.AnsprechpartnerID.Value);

                            if(printData.Item.VersandartID != null)
                                printData.Item.Versandart = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Versandart>(printData.Item.VersandartID.Value);

                            // Each pass writes only to its own position, so the lookups for
                            // different positions share no state.
                            Parallel.ForEach(printData.Positions, position =>
                            {
                                position.Artikel = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Artikel>(position.ArtikelID);
                                position.AngebotAuftragPosition = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<AngebotAuftragPosition>(position.AngebotAuftragPositionID);
                            });

                            // Opens the preview for the finished print data, with the current time
                            // passed in.
                            printData.ShowListPageDocumentPaginatorPeview<XAMLListPage>(DateTime.Now);

                            // Only a freshly created note becomes Gedruckt; later states are kept.
                            // The change is not saved here.
                            if(Item.Status == LieferscheinStatus.Erstellt)
                            {
                                Item.Status = LieferscheinStatus.Gedruckt;
                            }

                        }, true);
                    }
                    );
                }
                return _PrintCommand;
            }
        }
        RelayICommand<PrintFlags?> _PrintCommand;
        #endregion
        #region SelectKundeCommand
        /// <summary>
        /// Changes the customer. A cancelled dialog changes nothing; after a pick, ID and name are
        /// set before the address question, so saying No keeps the new customer with the old
        /// address.
        /// </summary>
        public ICommand SelectKundeCommand
        {
            get
            {
                if (_SelectKundeCommand == null)
                {
                    _SelectKundeCommand = new RelayICommand(p => Item != null, p =>
                    {
                        var dlg = new KundeAuswahl();

                        if (dlg.ShowDialog() != true)
                            return;

                        var kunde = dlg.SelectedItem as Kunde;

                        // The selected item is cast to Kunde with as and used at once.
                        Item.KundeID = kunde.ID;
                        Item.KundeName = kunde.Name;

                        if (MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("takeAddressQuestion"),
                            AppEx.CurrentAppEx.FindString("take"),
                             MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                            return;

                        //aus dem Kunden holen
                        PersonenAdressAuswahl<Kunde>.SelectAndSet(kunde.ID, Item);

                    }
                   );
                }
                return _SelectKundeCommand;
            }
        }
        RelayICommand _SelectKundeCommand;
        #endregion
        #region TakeAdressFromKunde

        /// <summary>
        /// Enabled only when Item has a customer; KundeID 0 counts as none.
        /// </summary>
        public ICommand TakeAdressFromKunde
        {
            get
            {
                if (_TakeAdressFromKunde == null)
                {
                    // The delegates read Item when the command runs, so it works on the note
                    // loaded at that time, not the one loaded when the command was made.
                    _TakeAdressFromKunde = new TakeAdresseFromKundeCommand(_ => Item != null && Item.KundeID != 0, () => Item.KundeID, () => Item);
                }
                return _TakeAdressFromKunde;
            }
        }
        TakeAdresseFromKundeCommand _TakeAdressFromKunde;
        #endregion

        #endregion

        #region Test
        /// <summary>
        /// Adds the AddRemainingCommand query to the base class's named test queries.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting() => base.GetCommandsForTesting().Add("AuftragPositionMengeUsedSelectBuilder", GetAuftragPositionMengeUsedSelectBuilder);
        #endregion

        #region Methods

        #region GetAuftragPositionMengeUsedSelectBuilder

        /// <summary>
        /// Builds the query behind AddRemainingCommand. It returns all positions of the current
        /// note's order with supplier, article, calculation quantity, price and unit, and the
        /// delivered sum.
        /// </summary>
        SelectBuilder GetAuftragPositionMengeUsedSelectBuilder() => new SelectBuilder()
        {
            Fields = new FieldCollection() 
            {
                TableName.FromMappableObject<AngebotAuftragPosition>(),
                Field.FromMappableObject<Lieferant, AuftragPositionMengeUsed>(nameof(Lieferant.Name), nameof(AuftragPositionMengeUsed.LieferantName)),
                Field.FromMappableObject<Artikel, AuftragPositionMengeUsed>(nameof(Artikel.Bezeichnung), nameof(AuftragPositionMengeUsed.ArtikelBezeichnung)),
                Field.FromMappableObject<CalculationWithTradeCalculation>(nameof(CalculationWithTradeCalculation.Menge), true),
                Field.FromMappableObject<CalculationWithTradeCalculation>(nameof(CalculationWithTradeCalculation.PriceValue), true),
                new SubqueryField()
                {
                    Select = new SelectBuilder()
                    {
                        Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
                        From = TableName.FromMappableObject<LieferscheinPosition>(),
                        Where = FieldComparer.FromMappableObject<LieferscheinPosition, AngebotAuftragPosition>(nameof(LieferscheinPosition.AngebotAuftragPositionID), Operator.Equal, "ID")
                    },
                    Alias = MappableObject.GetFieldByPropertyName<AuftragPositionMengeUsed>(nameof(AuftragPositionMengeUsed.MengeBenutzt))
                }
            }, 
            From = new JoinBuilder()
            {                
                Left = new JoinBuilder()
                {
                    Left = JoinBuilder.FromMappableRelation<AngebotAuftragPosition, Lieferant>(Join.Left),
                    Join = Join.Left,
                    Right = TableName.FromMappableObject<Artikel>(),
                    On = FieldComparer.FromMappableRelation<AngebotAuftragPosition, Artikel>(),
                },
                Join = Join.Left,
                Right = TableName.FromMappableObject<CalculationWithTradeCalculation>(),
                On = FieldComparer.FromMappableRelation<AngebotAuftragPosition, CalculationWithTradeCalculation>()
            },
            Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID), Operator.Equal, Item.AuftragID)
        }.AddMengeneinheitSelectAndJoin<CalculationWithTradeCalculation>(nameof(CalculationWithTradeCalculation.MengeneinheitID), nameof(CalculationWithTradeCalculation.MengeneinheitBezeichnung));

        #endregion

        #region GetNewEmptyItem
        /// <summary>
        /// A note belongs to an order: New asks for it and takes its ID and customer; cancelled, no
        /// note is created.
        /// </summary>
        protected override Lieferschein GetNewEmptyItem()
        {
            // A cancelled order choice returns null.
            var auftrag = new AuftragAuswahl().ShowAndGetResult();
            return auftrag == null ? null : new Lieferschein() { Datum = DateTime.Now, AuftragID = auftrag.ID, KundeID = auftrag.KundeID, KundeName = auftrag.KundeName };
        }
        #endregion
        #region GetSearchItemcommand
        /// <summary>
        /// Adds the customer join to the base search so results carry KundeID and KundeName.
        /// </summary>
        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            var comm = base.GetSearchItemcommand(str);

            comm.AddKundeSelectAndJoin<Lieferschein>(nameof(Lieferschein.KundeID), nameof(Lieferschein.KundeName), true);

            return comm;
        }
        #endregion
        #region ItemPropertyChanged
        protected override void ItemPropertyChanged(string name)
        {
            // Runs only for a change of Status to Gesendet and sets the shipping date to now,
            // replacing any date already set.
            if (name == nameof(Lieferschein.Status) && Item.Status == LieferscheinStatus.Gesendet)
            {
                Item.Versanddatum = DateTime.Now;
            }
        }
        #endregion
        #region PostLoad

        protected override void PostLoad(Lieferschein item)
        {
            base.PostLoad(item);

            // Built from Item rather than the item argument, after base.PostLoad has run.
            Positionen = new LieferscheinPositionListEditViewModel(Item);
        }
        #endregion
        #region PreLoad

        protected override void PreLoad()
        {
            base.PreLoad();

            // Cleared before the next note loads, so the old positions are not shown or printed
            // with it.
            Positionen = null;
        }
        #endregion
        #region SelectItemInAuswahlDialog

        /// <summary>
        /// Opens the note picker with the search text already filled in; returns the chosen ID or
        /// null when cancelled.
        /// </summary>
        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            var dlg = new LieferscheinAuswahl();
            dlg.AuswahlInfos.ViewModel.SearchText = searchText;

            if(dlg.ShowDialog() == true)
                return dlg.SelectedItem.ID;

            return null;
        }
        #endregion
        #region Versandarten_ItemAdded
        /// <summary>
        /// Handler for Versandarten.ItemAdded: puts the new shipping type's ID and name on the
        /// note. It does nothing when no note is loaded.
        /// </summary>
        void Versandarten_ItemAdded(object sender, Versandart e)
        {
            if(Item != null)
            {
                Item.VersandartID = e.ID;
                Item.VersandartBezeichnung = e.Bezeichnung;
            }
        }
        #endregion
        
        #endregion
    }
}
