/*
 * Base for searchable lists that adds CSV export and list printing over the items a subclass
 * supplies through GetAllItemsToExport. Both commands are created on first access and do nothing
 * when that method returns null or no items. Printing asks for confirmation above 1000 items. It
 * then works inside a progress dialog: it gets the print stream info, works out the columns from
 * the command parameter and shows a paginated preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal abstract class WELDELIOSearchableItemsList<T, TSelectedValue> : SearchableItemsList<T, TSelectedValue>, IWWSPrintList where T : INotifyPropertyChanged, IMappable
  {
    private RelayICommand _ExportCommand;
    private RelayICommand _PrintListCommand;

    public ICommand ExportCommand
    {
      get
      {
        // The first delegate is the can-execute check, so export is disabled while the list is
        // loading.
        if (_ExportCommand == null)
          _ExportCommand = new RelayICommand((p) => !IsLoading, (p) =>
                                                                {
                                                                  var importItem = GetAllItemsToExport();
                                                                  if (importItem == null || importItem.Count == 0)
                                                                    return;

                                                                  // Items are written as CSV with a semicolon as
                                                                  // separator.
                                                                  CSVExportDialog.ExportMappable(importItem, ';');
                                                                }
                                                               );
        return _ExportCommand;
      }
    }

    public ICommand PrintListCommand
    {
      get
      {
        if (_PrintListCommand == null)
          _PrintListCommand = new RelayICommand((p) =>
                                                {
                                                  var items = GetAllItemsToExport();
                                                  if (items == null || items.Count == 0)
                                                    return;

                                                  // The prompt appears only above 1000 items: 1000
                                                  // items print directly, 1001 ask first, and any
                                                  // answer but Yes cancels.
                                                  if (items.Count > 1000 && MetroMessageBox.Show(AppEx.AppFindString("printListToManyItemsInformation", items.Count),
                                                                                                 AppEx.AppFindString("print"), System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning, WindowStartupLocation.CenterOwner, true, false) != MessageBoxResult.Yes)
                                                    return;

                                                  // The work runs inside the progress dialog's
                                                  // callback, and its second argument d is passed on
                                                  // to the print stream lookup.
                                                  ProgressDialog.Show((dlg, d) =>
                                                  {
                                                    dlg.Title = AppEx.CurrentAppEx.FindString("working");
                                                    var printDocumentName = GetListPrintDocumentName();
                                                    // Without print stream info nothing is shown.
                                                    var info = PrintFormHelper.GetPrintStreamInfo(PrintFormKey.Auswetungsliste, printDocumentName, d);
                                                    if (info == null)
                                                      return;

                                                    List<AuswahlBaseColumnInfo> columnInfos;
                                                    // Columns come from the command parameter, tried in
                                                    // this order: a ready list of column infos, an
                                                    // AuswahlInfos object, a ListView whose GridView has
                                                    // columns, and otherwise every public instance
                                                    // property of T.
                                                    if (p is IEnumerable<AuswahlBaseColumnInfo> list)
                                                      columnInfos = list.ToList();
                                                    else if (p is Metro.Dialogs.AuswahlInfos auswahlInfos)
                                                      columnInfos = auswahlInfos.GetColumns().ToList();
                                                    else if (p is ListView listView && listView.Dispatcher.Invoke(() => listView.View) is GridView gridView && listView.Dispatcher.Invoke(() => !gridView.Columns.IsEmpty()))
                                                    {
                                                      // The view and its columns are read through the
                                                      // ListView's dispatcher, because a WPF control may
                                                      // only be accessed on its dispatcher's thread.
                                                      columnInfos = new List<AuswahlBaseColumnInfo>();
                                                      listView.Dispatcher.Invoke(() =>
                                                      {
                                                        foreach (var column in gridView.Columns)
                                                        {
                                                          string? header = null;
                                                          if (column.Header is GridViewColumnHeader headerCol)
                                                          {
                                                            // A column with an empty header but a cell template
                                                            // is left out of the printed list.
                                                            if (headerCol.Content is null && column.CellTemplate is not null)
                                                              continue;

                                                            // Content can still be null here when the column has
                                                            // no cell template; the column is then skipped below.
                                                            header = headerCol.Content?.ToString();
                                                          }
                                                          else if (column.Header is not null)
                                                            header = column.Header.ToString();

                                                          // Headers that are not GridViewColumnHeader objects
                                                          // are printed by their ToString text; a null header
                                                          // leaves the column out.
                                                          if (header is null)
                                                            continue;

                                                          AuswahlBaseColumnInfo columnInfo;
                                                          // A display binding takes precedence over a cell
                                                          // template when a column has both.
                                                          if (column.DisplayMemberBinding is not null)
                                                            columnInfo = new AuswahlBaseColumnInfo(header, column.DisplayMemberBinding);
                                                          else if (column.CellTemplate is not null)
                                                            columnInfo = new AuswahlBaseColumnInfo(header, column.CellTemplate);
                                                          else
                                                            // Skip non specified columns.
                                                            continue;

                                                          columnInfos.Add(columnInfo);
                                                        }
                                                      });
                                                    }
                                                    else
                                                    {
                                                      columnInfos = new List<AuswahlBaseColumnInfo>();
                                                      // Each public instance property of T becomes a
                                                      // column built from its name alone.
                                                      foreach (var prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                                        columnInfos.Add(new AuswahlBaseColumnInfo(prop.Name, prop.Name));
                                                    }

                                                    var mainObject = new AuswertungPrintListMainItem()
                                                    { ColumnInfos = columnInfos };
                                                    // The current time is passed as the print date. The
                                                    // same document name and form key are used as for
                                                    // the stream lookup.
                                                    PrintFormHelper.ShowListPageDocumentPaginatorPeview<AuswertungPrintListMainItem, T, de.BrileTia.Printing.Controls.XAMLListPage>(info, mainObject, items, DateTime.Now, printDocumentName, PrintFormKey.Auswetungsliste);
                                                  }, true);
                                                }
                                               );
        return _PrintListCommand;
      }
    }

    /// <summary>
    /// Subclasses override this for their own document title; by default the localized string for
    /// evaluation is used.
    /// </summary>
    protected virtual string GetListPrintDocumentName()
    {
      return AppEx.AppFindString("evaluation");
    }

    /// <summary>
    /// Returning null or an empty list makes both the export and the print command do nothing.
    /// </summary>
    protected abstract List<T> GetAllItemsToExport();
  }
}
