/*
 * Edits one invoice together with its line items, payment term and printout. Loading runs PreLoad,
 * which drops the old line list, total and Item handler, then PostLoad, which builds a new line
 * list for the loaded invoice and wires its events. The cost total is built lazily from the line
 * list and set back to null whenever lines are added, changed or reloaded. Printing gathers the
 * customer, order, contact, payment term and each line's article, delivery rows, unit and VAT
 * before showing a preview. Refreshing rewrites the invoice lines from the order or delivery note
 * in the database, deletes lines no longer backed by them, then clears the in-memory list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.GUI.ViewModel;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Printing.Controls;
using de.BrileTia.UI;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  /// <summary>
  /// Item, the load hooks and the text-block handling come from the generic base; this class adds
  /// invoice lines, totals, payment terms and the invoice commands.
  /// </summary>
  internal class RechnungBearbeitenViewModel : ErstellenBearbeitenTextBausteineViewModelBase<Rechnung, TextbausteinInRechnung>
  {
    private RelayICommand _ClearFaelligAmCommand;

    /// <summary>
    /// A null value means the total is stale; the getter then rebuilds it from the current lines.
    /// </summary>
    private GesamtKosten _GesamtkostenItem;

    private RelayICommand _OpenDeliveryNoteCommand;

    private RelayICommand _OpenOrderCommand;

    private RechnungPositionListEditViewModel _Positionen;

    private RelayICommand<PrintFlags?> _PrintBillCommand;

    private RelayICommand _RefreshBillCommand;

    private TakeAdresseFromKundeCommand _TakeAdressFromKunde;

    private ZahlungsbedingungListEditViewModel _Zahlungsbedingungen;

    public ICommand ClearFaelligAmCommand
    {
      get
      {
        if (_ClearFaelligAmCommand == null)
        {
          // Enabled only while a due date is set; executing sets it back to null.
          _ClearFaelligAmCommand = new RelayICommand(p => Item?.FaelligAm != null, p => Item.FaelligAm = null);
        }

        return _ClearFaelligAmCommand;
      }
    }

    public GesamtKosten GesamtkostenItem
    {
      get
      {
        // Stays null while no line list or no items are loaded, so readers must allow a null
        // total.
        if (_GesamtkostenItem == null
            && Positionen?.Items != null)
        {
          _GesamtkostenItem = new GesamtKosten(Positionen.Items);
        }

        return _GesamtkostenItem;
      }

      private set
      {
        _GesamtkostenItem = value;
        // Raising the change, even for null, makes bindings read the getter again, which rebuilds
        // the total from the current lines.
        RaisePropertyChanged("GesamtkostenItem");
      }
    }

    public ICommand OpenDeliveryNoteCommand
    {
      get
      {
        if (_OpenDeliveryNoteCommand == null)
        {
          // Enabled only when the invoice came from a delivery note; the note's ID is sent to its
          // edit window.
          _OpenDeliveryNoteCommand = new RelayICommand(p => Item?.LieferscheinID != null, p => CurrentAppEx.SendCommandToWindow<LieferscheinBearbeiten, long>(Item.LieferscheinID.Value));
        }

        return _OpenDeliveryNoteCommand;
      }
    }

    public ICommand OpenOrderCommand
    {
      get
      {
        if (_OpenOrderCommand == null)
        {
          // Only needs a loaded Item, as the invoice's AuftragID is a plain long and is always
          // passed.
          _OpenOrderCommand = new RelayICommand(p => Item != null, p => CurrentAppEx.SendCommandToWindow<AuftragErstellenBearbeiten, long>(Item.AuftragID));
        }

        return _OpenOrderCommand;
      }
    }

    public RechnungPositionListEditViewModel Positionen
    {
      get { return _Positionen; }
      set
      {
        _Positionen = value;
        RaisePropertyChanged("Positionen");
      }
    }

    public ICommand PrintBillCommand
    {
      get
      {
        if (_PrintBillCommand == null)
        {
          // The null-propagating count gives false when no line list or items exist, so printing
          // needs at least one line.
          _PrintBillCommand = new RelayICommand<PrintFlags?>(p => Item != null && Positionen?.Items?.Count > 0,
            p =>
            {
              ProgressDialog.Show((dlg, d) =>
              {
                // Without a delivery note the plain invoice form is used; with one, the form for a
                // bill per delivery.
                PrintFormKey printFormKey = Item.LieferscheinID == null ? PrintFormKey.Rechnung : PrintFormKey.RechnungFuerLieferung;

                var printData = PrintFormHelper.PreparePrint<Rechnung,
                  RechnungPosition,
                  PrintRechnung,
                  PrintRechnungPosition>(dlg, d, printFormKey, Item, Positionen.Items, p, CurrentAppEx.FindString("bill"), Item.ID.ToString());

                // A null result (the form choice cancelled) prints nothing.
                if (printData == null)
                {
                  return;
                }

                // Customer and order are read fresh from the database by the IDs on the print
                // copy.
                printData.Item.Kunde = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Kunde>(printData.Item.KundeID);
                printData.Item.Auftrag = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Auftrag>(printData.Item.AuftragID);

                if (printData.Item.Auftrag.AnsprechpartnerID != null)
                {
                  printData.Item.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(printData.Item.Auftrag.AnsprechpartnerID.Value);
                }


                if (printData.Item.ZahlungsbedingungKuerzel != null)
                {
                  printData.Item.ZahlungsBedingung = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<ZahlungsBedingung>(GetPrintBillZahlungsBedingungSelectBuilder(printData.Item));
                }

                // Each iteration writes only to its own position object, so lines load their
                // article, delivery rows, unit and VAT in parallel.
                Parallel.ForEach(printData.Positions, position =>
                {
                  position.Artikel = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Artikel>(position.ArtikelID);

                  // A new collection per line is created before mapping, so the callback always
                  // has a target to add its rows to.
                  position.LieferscheinPositionen = new ObservableCollection<PrintRechnungLieferscheinPositionPosition>();

                  // The callback appends each delivery row mapped for this line and returns true.
                  ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMap<PrintRechnungLieferscheinPositionPosition>(GetPrintBillSelectPositionSelectBuilder(position), i =>
                  {
                    position.LieferscheinPositionen.Add(i);
                    return true;
                  });


                  // Only lines whose calculation names a unit get a Mengeneinheit; the rest keep
                  // none.
                  if (position.Kalkulation?.MengeneinheitID != null)
                  {
                    position.Mengeneinheit = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Mengeneinheit>(position.Kalkulation.MengeneinheitID.Value);
                  }

                  position.LoadMwSt();
                });

                // The total row is built from the loaded lines and appended after the parallel
                // loop, so it is never loaded as an ordinary line.
                printData.Positions.Add(printData.Positions.ToTotalCoastItem());

                printData.ShowListPageDocumentPaginatorPeview<XAMLListPage>(DateTime.Now);
              });
            });
        }

        return _PrintBillCommand;
      }
    }

    public ICommand RefreshBillCommand
    {
      get
      {
        if (_RefreshBillCommand == null)
        {
          // Needs a saved invoice, since new lines are inserted with Item.ID as their RechnungID.
          _RefreshBillCommand = new RelayICommand(p => Item != null && IsItemInsertedIntoDatabase,
            p =>
            {
              // Anything but Yes leaves the lines untouched, as refreshing overwrites edited
              // values.
              if (MetroMessageBox.Show(CurrentAppEx.FindString("overrideItemsQuestion"), CurrentAppEx.FindString("update"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
              {
                return;
              }


              ProgressDialog.Show((dlg, d) =>
              {
                dlg.Title = CurrentAppEx.FindString("update");

                var auftrag = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Auftrag>(Item.AuftragID);

                Lieferschein lieferschein = null;
                if (Item.LieferscheinID != null)
                {
                  lieferschein = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Lieferschein>(Item.LieferscheinID.Value);
                }

                // Building this query also copies customer and address from the delivery note or
                // order onto Item.
                List<AngebotAuftragPosition> angebotAuftragPositionList = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(GetRefreshBillPositionsSelectBuilder(lieferschein, auftrag));
                // The progress bar runs one step per source position.
                dlg.Max = angebotAuftragPositionList.Count;

                List<RechnungPosition> changedPositions = new List<RechnungPosition>();
                foreach (var auftragPosition in angebotAuftragPositionList)
                {
                  dlg.Increment();

                  // Lines are matched to order positions by AngebotAuftragPositionID; an unmatched
                  // order position gets a new line.
                  var rechnungPosition = Positionen.Items.FindItem(i => i.AngebotAuftragPositionID == auftragPosition.ID);

                  bool added = false;
                  if (rechnungPosition == null)
                  {
                    rechnungPosition = new RechnungPosition
                    {
                      RechnungID = Item.ID,
                      AngebotAuftragPositionID = auftragPosition.ID,
                      ArtikelID = auftragPosition.ArtikelID,
                      ArtikelBezeichnung = auftragPosition.ArtikelBezeichnung
                    };

                    added = true;
                  }

                  rechnungPosition.Position = auftragPosition.Position;
                  rechnungPosition.Lieferant = auftragPosition.Lieferant;
                  rechnungPosition.LieferantName = auftragPosition.LieferantName;
                  rechnungPosition.Freitext = auftragPosition.Freitext;
                  rechnungPosition.GuetePruefung = auftragPosition.GuetePruefung;

                  auftragPosition.CopyKalkulationTo(rechnungPosition);

                  // The calculation is stored first, as the partial bill from a delivery note
                  // does: a new line is inserted with its calculation's ID, an existing line's
                  // calculation is updated.
                  rechnungPosition.InsertOrUpdateCalculationInDB(ConnectionHandler.Current);

                  if (added)
                  {
                    // The insert returns the new row's key, which becomes the line's ID so the
                    // delete below keeps it.
                    long id = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(rechnungPosition.ToInsertBuilder());
                    rechnungPosition.SetIdentifyingValue(id);
                  }
                  else
                  {
                    ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(rechnungPosition.ToUpdateBuilder());
                  }

                  changedPositions.Add(rechnungPosition);
                }

                // Without this check the delete would hold only the invoice condition and remove
                // every line; with no source positions the old lines stay.
                if (changedPositions.Count > 0)
                {
                  ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(GetRefreshBillDeleteOldPositionsDeleteBuilder(changedPositions));
                }


                // Runs through d rather than directly in the progress callback and drops the
                // in-memory lines, which no longer match the database.
                d.Invoke(() => Positionen.Items = null);
              });
            });
        }

        return _RefreshBillCommand;
      }
    }

    public ICommand TakeAdressFromKunde
    {
      get
      {
        if (_TakeAdressFromKunde == null)
        {
          // Customer ID and target are passed as functions, so they are read from the Item current
          // when the command runs.
          _TakeAdressFromKunde = new TakeAdresseFromKundeCommand(p => Item != null, () => Item.KundeID, () => Item);
        }

        return _TakeAdressFromKunde;
      }
    }

    public ZahlungsbedingungListEditViewModel Zahlungsbedingungen
    {
      get
      {
        if (_Zahlungsbedingungen == null)
        {
          _Zahlungsbedingungen = new ZahlungsbedingungListEditViewModel();
          // Adds the create-new entry once, when the list is first built.
          _Zahlungsbedingungen.AddCreateNewEntryEntry();

          // Subscribed once with the lazily built list, so the chosen value reaches whichever
          // invoice is loaded later.
          _Zahlungsbedingungen.PropertyChanged += Zahlungsbedingungen_PropertyChanged;
        }

        return _Zahlungsbedingungen;
      }
    }
  


    public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
    {
      // Registers each private query builder under a name, built from empty objects, with both
      // branches of the refresh query.
      return base.GetCommandsForTesting()
          .Add("GetPrintBillZahlungsBedingungSelectBuilder", GetPrintBillZahlungsBedingungSelectBuilder(new PrintRechnung()))
          .Add("GetPrintBillSelectPositionSelectBuilder", GetPrintBillSelectPositionSelectBuilder(new PrintRechnungPosition()))
          .Add("GetRefreshBillPositionsSelectBuilder No Lieferschein", GetRefreshBillPositionsSelectBuilder(null, new Auftrag()))
          .Add("GetRefreshBillPositionsSelectBuilder", GetRefreshBillPositionsSelectBuilder(new Lieferschein(), new Auftrag()))
          .Add("GetRefreshBillDeleteOldPositionsDeleteBuilder", GetRefreshBillDeleteOldPositionsDeleteBuilder(new List<RechnungPosition> { MySqlHandler.SelectSingleForCommandTesting<RechnungPosition>() }));
    }

    /// <summary>
    /// An invoice belongs to an order: New asks for it and takes its ID and customer; cancelled, no
    /// invoice is created.
    /// </summary>
    protected override Rechnung GetNewEmptyItem()
    {
      var auftrag = new AuftragAuswahl().ShowAndGetResult();
      return auftrag == null ? null : new Rechnung { Datum = DateTime.Now, AuftragID = auftrag.ID, KundeID = auftrag.KundeID, KundeName = auftrag.KundeName };
    }

    protected override SelectBuilder GetSearchItemcommand(string str)
    {
      var builder = base.GetSearchItemcommand(str);
      // The invoice's view under the table's name also gives the order number.
      builder.From = ViewUnderTableName;

      // Joins the customer so search results carry KundeID and KundeName.
      builder.AddKundeSelectAndJoin<Rechnung>("KundeID", "KundeName");


      return builder;
    }

    protected override void PostLoad(Rechnung item)
    {
      base.PostLoad(item);

      // A new line list is built for each loaded invoice; adds, changes and reloads all reset the
      // total.
      var rechnungPositionListEditViewModel = new RechnungPositionListEditViewModel(item);
      rechnungPositionListEditViewModel.ItemAddedEvent += Positionen_ItemChangedEvent;
      rechnungPositionListEditViewModel.ItemChangedEvent += Positionen_ItemChangedEvent;
      rechnungPositionListEditViewModel.ItemsLoadedEvent += Positionen_ItemsLoadedEvent;
      Positionen = rechnungPositionListEditViewModel;

      // The total still describes the previous lines, so it is cleared for the getter to rebuild.
      GesamtkostenItem = null;

      // Paired with PreLoad, which removes this handler from the current Item before the next
      // load.
      item.PropertyChanged += Item_PropertyChanged;
    }

    protected override void PreLoad()
    {
      base.PreLoad();

      // Old lines and total are dropped so nothing of the previous invoice is shown while loading.
      Positionen = null;
      GesamtkostenItem = null;

      if (Item != null)
      {
        Item.PropertyChanged -= Item_PropertyChanged;
      }
    }

    protected override Nullable<long> SelectItemInAuswahlDialog(string searchText)
    {
      var auswahl = new RechnungAuswahl();
      auswahl.AuswahlInfos.ViewModel.SearchText = searchText;
      // A false or null dialog result returns null, meaning no invoice was chosen.
      if (auswahl.ShowDialog() == true)
      {
        return auswahl.SelectedItem.ID;
      }

      return null;
    }

    /// <summary>
    /// Reads the delivery rows for one printed line: quantity with the delivery note's ID, date and
    /// shipping date.
    /// </summary>
    private SelectBuilder GetPrintBillSelectPositionSelectBuilder(PrintRechnungPosition position)
    {
      var where = new AndWhere();
      where.Add(FieldValueComparer.FromMappableObject<LieferscheinPosition>("AngebotAuftragPositionID", Operator.Equal, position.AngebotAuftragPositionID));
      // With a delivery note, only rows from that note count; without one, every delivery of the
      // order position is listed.
      if (Item.LieferscheinID != null)
      {
        where.Add(FieldValueComparer.FromMappableObject<LieferscheinPosition>("LieferscheinID", Operator.Equal, Item.LieferscheinID));
      }

      return new SelectBuilder
      {
        Fields = new FieldCollection
        {
          Field.FromMappableObject<LieferscheinPosition>("Menge"),
          Field.FromMappableObject<Lieferschein>("ID"),
          Field.FromMappableObject<Lieferschein>("Datum"),
          Field.FromMappableObject<Lieferschein>("Versanddatum")
        },

        From = new JoinBuilder
        {
          Left = TableName.FromMappableObject<LieferscheinPosition>(),
          Join = Join.Inner,
          Right = TableName.FromMappableObject<Lieferschein>(),
          On = FieldComparer.FromMappableObject<LieferscheinPosition, Lieferschein>("LieferscheinID", Operator.Equal, "ID")
        },
        Where = where
      };
    }

    /// <summary>
    /// Selects all columns of the payment term whose Kuerzel equals the invoice's.
    /// </summary>
    private SelectBuilder GetPrintBillZahlungsBedingungSelectBuilder(PrintRechnung rechnungItem)
    {
      return new SelectBuilder
      {
        Fields = TableName.FromMappableObject<ZahlungsBedingung>(),
        From = TableName.FromMappableObject<ZahlungsBedingung>(),
        Where = FieldValueComparer.FromMappableObject<ZahlungsBedingung>("Kuerzel", Operator.Equal, rechnungItem.ZahlungsbedingungKuerzel)
      };
    }

    private DeleteBuilder GetRefreshBillDeleteOldPositionsDeleteBuilder(List<RechnungPosition> changedPositions)
    {
      var where = new AndWhere();
      where.Add(new FieldValueComparer("Rechnung", Operator.Equal, Item.ID));
      foreach (var changedPosition in changedPositions)
      {
        where.Add(new FieldValueComparer("idRechnungsposition", Operator.NotEqual, changedPosition.ID));
      }

      return new DeleteBuilder
      {
        TableName = TableName.FromMappableObject<RechnungPosition>(),
        Where = where
      };
    }

    /// <summary>
    /// Selects the order's positions, and, as a side effect, sets Item's customer and address from
    /// the delivery note or, without one, from the order.
    /// </summary>
    private SelectBuilder GetRefreshBillPositionsSelectBuilder(Lieferschein lieferschein, Auftrag auftrag)
    {
      var auftragPositionBuilder = AngebotAuftragPosition.SelectAllCommandWhereFilter("AuftragID", Item.AuftragID);
      if (lieferschein != null)
      {
        Item.KundeID = lieferschein.KundeID;
        Item.KundeName = lieferschein.KundeName;

        lieferschein.CopyAdresseTo(Item);

        // Each insert goes to index 0, so the delivery columns end up first in the order
        // Zusatztext, Position, Menge.
        var fields = (FieldCollection)auftragPositionBuilder.Fields;

        fields.Insert(0, new Field("lieferscheinposition.Menge", "Menge"));
        fields.Insert(0, new Field("lieferscheinposition.Position", "Position"));
        fields.Insert(0, new Field("lieferscheinposition.Zusatztext", "Zusatztext"));

        auftragPositionBuilder.From = new JoinBuilder(auftragPositionBuilder.From, Join.Left, "lieferscheinposition", new FieldComparer("AngebotAuftragPosition.idAngebotAuftragPosition", Operator.Equal, "lieferscheinposition.AngebotAuftragPosition"));

        // Filtering on a delivery row column drops order positions without a row on this note, so
        // only delivered positions remain.
        auftragPositionBuilder.Where = new AndWhere(auftragPositionBuilder.Where, new FieldValueComparer("lieferscheinposition.Lieferschein", Operator.Equal, Item.LieferscheinID));
      }
      else
      {
        Item.KundeID = auftrag.KundeID;
        Item.KundeName = auftrag.KundeName;
        auftrag.CopyAdresseTo(Item);
      }

      return auftragPositionBuilder;
    }

    /// <summary>
    /// When the status becomes paid, empty payment fields are filled: the date with now, the amount
    /// from the total's Brutto value.
    /// </summary>
    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Status"
          && Item.Status == RechnungStatus.Bezahlt)
      {
        if (Item.BezahltAm == null)
        {
          Item.BezahltAm = DateTime.Now;
        }

        // Needs a total, so it is skipped while no lines are loaded; an amount already entered is
        // kept.
        if (Item.GezahlterBetragNetto == null
            && GesamtkostenItem != null)
        {
          Item.GezahlterBetragNetto = GesamtkostenItem.Brutto;
        }
      }
    }

    private void Positionen_ItemChangedEvent(object sender, RechnungPosition e)
    {
      GesamtkostenItem = null;
    }

    private void Positionen_ItemsLoadedEvent(object sender, EventArgs e)
    {
      GesamtkostenItem = null;
    }

    private void Zahlungsbedingungen_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the selected value matters, and only while an invoice is loaded to receive it.
      if (e.PropertyName == "SelectedValue"
          && Item != null)
      {
        Item.ZahlungsbedingungKuerzel = Zahlungsbedingungen.SelectedValue;
      }
    }
  }
}
