/*
 * Edits a Warenbegleitschein with its text blocks on top of the shared create/edit base, and adds
 * two commands plus the lookup queries they need. Both commands are built lazily, are enabled only
 * while Item is set, and run their database work inside a progress dialog. Open order reads the
 * order ID of the slip's order line and hands it to the order window. Print loads that order line
 * with its calculation, then its order, previews the slip with the note and text blocks, and
 * stores the print date. Search and the selection dialog replace the base lookup, and both private
 * query builders are also exposed for testing.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Printing.Controls;
using de.BrileTia.UI;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using de.BrileTia.Data;
using de.BrileTia.UI.Dialogs;
using MySqlConnector;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class WarenbegleitscheinBearbeitenViewModel : ViewModel.ErstellenBearbeitenTextBausteineViewModelBase<Warenbegleitschein, TextbausteinInWarenbegleitschein>
  {
    private RelayICommand _OpenOrderCommand;
    /// <summary>
    /// Gets the command to open the order to which the item is assigned.
    /// </summary>
    public ICommand OpenOrderCommand
    {
      get
      {
        // Created once on first access; later reads return the same instance, so bindings always
        // see one command.
        if (_OpenOrderCommand is null)
        {
          _OpenOrderCommand = new RelayICommand(p => Item is not null,
              p =>
              {
                // Declared outside the callback so that the value the query sets inside
                // ProgressDialog.Show can be passed on after it.
                long? id = null;

                ProgressDialog.Show((dlg, d) =>
                {
                  dlg.Title = AppEx.CurrentAppEx.FindString("working");

                  // Looks up the order ID of the slip's order line. The builder dereferences Item,
                  // which the can-execute check guards.
                  id = ConnectionHandler.SqlExecuteScalar<long?>(GetOpenOrderGetOrderIDSelectBuilder());
                });
                // The order window receives the ID as its command parameter, even when no order ID
                // was found and it is still null.
                AppExExtensions.SendCommandToWindow<AuftragErstellenBearbeiten>(AppEx.CurrentAppEx, id);
              }
              );
        }
        return _OpenOrderCommand;
      }
    }


    private RelayICommand _PrintCommand;
    /// <summary>
    /// Gets the PrintCommand.
    /// </summary>
    public ICommand PrintCommand
    {
      get
      {
        if (_PrintCommand is null)
        {
          _PrintCommand = new RelayICommand(p => Item is not null,
              p =>
              {
                ProgressDialog.Show((dlg, d) =>
                {
                  dlg.Title = AppEx.CurrentAppEx.FindString("working");
                  PrintFormHelper.PrintStreamInfo PrintStreamInfo = null;
                  PrintWarenbegleitschein PrintWarenbegleitschein = null;
                  List<Textbaustein> TextbausteinList = null;
                  // Used both to find the print stream and as the preview's header text; for
                  // example, slip ID 42 gives the "docket" string followed by " 42".
                  string PageHeader = AppEx.CurrentAppEx.FindString("docket") + " " + Item.ID.ToString();

                  PrintStreamInfo = PrintFormHelper.GetPrintStreamInfo(PrintFormKey.Warenbegleitschein, PageHeader, d);
                  // No stream info means nothing is previewed and no print date is stored.
                  if (PrintStreamInfo is null)
                  {
                    return;
                  }

                  // The full order line with its calculation is needed because it is printed and
                  // is also the source of the order ID.
                  AngebotAuftragPosition AngebotAuftragPosition = ConnectionHandler.SqlExecuteMapSingle<AngebotAuftragPosition>(GetPrintAuftragPositionSelectBuilder());

                  // A slip whose order line has no order cannot be printed; the exception ends the
                  // callback before anything is shown or stored.
                  if (!AngebotAuftragPosition.AuftragID.HasValue)
                  {
                    throw new InvalidOperationException("Auftrag is null");
                  }

                  // Fetches the whole order row by that ID for the print object.
                  Auftrag Auftrag = ConnectionHandler.SqlExecuteMapSingle<Auftrag>(new SelectBuilder()
                  {
                    Fields = TableName.FromMappableObject<Auftrag>(),
                    From = TableName.FromMappableObject<Auftrag>(),
                    Where = FieldValueComparer.FromMappableObject<Auftrag>(nameof(Objects.Auftrag.ID),
                    Operator.Equal, AngebotAuftragPosition.AuftragID)
                  });

                  PrintWarenbegleitschein = new PrintWarenbegleitschein()
                  {
                    Auftrag = PrintAuftragHelper.Create(Auftrag),
                    Position = PrintAngebotAuftragPositionHelper.Create(AngebotAuftragPosition)
                  };

                  // Every text block returned by Textbausteine.GetSelectCommand is printed after
                  // the note, with its overriding text or else its own text.
                  TextbausteinList = ConnectionHandler.SqlExecuteMapAll<List<TextbausteinInItem>, TextbausteinInItem>(Textbausteine.GetSelectCommand())
                    .ConvertAll(t => new Textbaustein() { Bezeichnung = t.Bezeichnung, Text = t.ActualText });
                  // Index 0 puts the slip's free text, labelled with the "note" string, at the
                  // head of the converted list.
                  TextbausteinList.Insert(0, new Textbaustein() { Bezeichnung = AppEx.CurrentAppEx.FindString("note"), Text = Item.Freitext }); //Notiz

                  // One timestamp is taken so that the previewed document and the stored print
                  // date match exactly.
                  var now = DateTime.Now;
                  PrintFormHelper.ShowListPageDocumentPaginatorPeview<PrintWarenbegleitschein, Textbaustein, XAMLListPage>(
                      PrintStreamInfo, PrintWarenbegleitschein, TextbausteinList,
                      now, PageHeader, PrintFormKey.Warenbegleitschein);
                  // Once printed, the print date is stored and shown, without marking the slip
                  // as changed.
                  PrintFormHelper.StorePrintDate<Warenbegleitschein>(nameof(Warenbegleitschein.DatumLetzterDruck), now, new[] { Item.ID });
                  // The property update runs through d, the same object that supplied the print
                  // stream, rather than directly in the callback.
                  d.Invoke(() => { IsLoading = true; Item.DatumLetzterDruck = now; IsLoading = false; });
                });

              }
              );
        }
        return _PrintCommand;
      }
    }

    /// <summary>
    /// Exposes both private query builders under their method names, next to the base commands, so
    /// tests can build them without running either command.
    /// </summary>
    public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
    {
      return base.GetCommandsForTesting()
          .Add(nameof(GetPrintAuftragPositionSelectBuilder), GetPrintAuftragPositionSelectBuilder)
          .Add(nameof(GetOpenOrderGetOrderIDSelectBuilder), GetOpenOrderGetOrderIDSelectBuilder);
    }

    protected override SelectBuilder GetSearchItemcommand(string str)
    {
      var ret = base.GetSearchItemcommand(str);
      // The slip's view under the table's name also gives the order number.
      ret.From = ViewUnderTableName;
      // Adds the article ID and name to the base fields, mapped onto the slip's ArtikelID and
      // ArtikelBezeichnung properties.
      ret.Fields = new FieldCollection { ret.Fields, Field.FromMappableObject<AngebotAuftragPosition, Warenbegleitschein>(nameof(AngebotAuftragPosition.ArtikelID), nameof(Warenbegleitschein.ArtikelID)),
        Field.FromMappableObject<Artikel, Warenbegleitschein>(nameof(Artikel.Bezeichnung), nameof(Warenbegleitschein.ArtikelBezeichnung)) };
      // Wraps the view in two inner joins, slip to order line and order line to article. A slip
      // without a matching order line or article is therefore not found by search.
      ret.From = new JoinBuilder()
      {
        Left = new JoinBuilder() { Left = ret.From, Join = Join.Inner, Right = TableName.FromMappableObject<AngebotAuftragPosition>(), On = FieldComparer.FromMappableObject<Warenbegleitschein, AngebotAuftragPosition>(nameof(Warenbegleitschein.AngebotAuftragPositionID), Operator.Equal, nameof(AngebotAuftragPosition.ID)) },
        Join = Join.Inner,
        Right = TableName.FromMappableObject<Artikel>(),
        On = FieldComparer.FromMappableObject<AngebotAuftragPosition, Artikel>(nameof(AngebotAuftragPosition.ArtikelID), Operator.Equal, nameof(Artikel.ID))
      };
      return ret;
    }

    /// <summary>
    /// Opens the slip selection dialog prefilled with the search text. It returns the chosen slip's
    /// ID only when ShowDialog returns true; false or null gives null.
    /// </summary>
    protected override long? SelectItemInAuswahlDialog(string searchText)
    {
      var dlg = new WarenbegleitscheinAuswahl();
      dlg.AuswahlInfos.ViewModel.SearchText = searchText;
      var ret = dlg.ShowDialog();
      if (ret == true)
        return dlg.SelectedItem.ID;
      return null;
    }

    /// <summary>
    /// Selects only the order ID of the slip's order line. It reads Item.AngebotAuftragPositionID,
    /// so Item must be set.
    /// </summary>
    private SelectBuilder GetOpenOrderGetOrderIDSelectBuilder()
    {
      return new SelectBuilder()
      {
        Fields = Field.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID)),
        From = TableName.FromMappableObject<AngebotAuftragPosition>(),
        Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, Item.AngebotAuftragPositionID),
      };
    }

    /// <summary>
    /// Loads the full order line row of the current slip with its calculation (quantity, price)
    /// for the print form. Requires Item to be set.
    /// </summary>
    private SelectBuilder GetPrintAuftragPositionSelectBuilder()
    {
      // Uses the same filter as the open-order query but returns every order line column.
      return new SelectBuilder()
      {
        Fields = TableName.FromMappableObject<AngebotAuftragPosition>(),
        From = TableName.FromMappableObject<AngebotAuftragPosition>(),
        Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, Item.AngebotAuftragPositionID)
      }.AddKalkulationSelectAndJoin<AngebotAuftragPosition>();
    }
  }
}
