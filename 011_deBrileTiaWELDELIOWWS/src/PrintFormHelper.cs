/*
 * Turns stored print forms into a printable document for a record and its positions. PreparePrint
 * copies the record and its filtered positions into print objects and then calls
 * GetPrintStreamInfo. GetPrintStreamInfo reads the default forms for a PrintFormKey, shows the
 * selection dialog on the UI dispatcher if needed, and loads the chosen forms as validated XAML
 * streams on an STA thread. The Create…DocumentPaginator methods then give the data context its
 * company, user and text-block commands. They build the main paginator and merge the first, last,
 * text-block and attached pages around it. StorePrintDate writes the print date back to the
 * printed rows.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.Text;
using de.BrileTia.Core.Threading;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Helper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Metro.Dialogs.Printing;
using de.BrileTia.Printing;
using de.BrileTia.Printing.Controls;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS
{
  internal static class PrintFormHelper
  {
    #region Methoden

    /// <summary>
    /// Holds the XAML streams of one chosen set of forms plus the company data shown on them.
    /// LoadIntoPrintInfoStreams and LoadDruckFormularsIntoPrintInfo fill it, and
    /// CreateDocumentPaginator reads it. Because it implements ICompanyInfo, TrySetCompanyInfo and
    /// LoadFirmenInfoAsync can treat it like any other company holder.
    /// </summary>
    public class PrintStreamInfo : ICompanyInfo
    {
      #region Eigenschaften

      /// <summary>
      /// Enthält alle Seiten die zum Druck dazugeladen werden müssen.
      /// </summary>
      public List<System.IO.Stream> AttatchedPageStreams { get; set; }

      /// <summary>
      /// Filled from LoadCEOs: users flagged IsCEO, sorted ascending by Anzeigename.
      /// </summary>
      public List<Objects.Permissions.User> CEOs { get; set; }

      /// <summary>
      /// The main form; the list or single-page paginator is created from this stream, and all
      /// other pages are merged around it.
      /// </summary>
      public System.IO.Stream DocumentStream { get; set; }

      public FirmenInfo Firma { get; set; }

      public FirmenInfoFeldCollection FirmaZusatzinfos { get; set; }

      /// <summary>
      /// Inserted at index 0, so it precedes every page of the main form.
      /// </summary>
      public System.IO.Stream FirstDocumentStream { get; set; }

      /// <summary>
      /// Appended after the main form's pages, before the text-block page and the attached pages.
      /// </summary>
      public System.IO.Stream LastDocumentStream { get; set; }

      public Objects.Permissions.User SelectedCEO { get; set; }

      public String SelectedCEOName { get; set; }
      /// <summary>
      /// Appended after the last page; it is bound to a PrintTextBausteine wrapper instead of the
      /// data context itself.
      /// </summary>
      public System.IO.Stream TextblockDocumentStream { get; set; }

      #endregion Eigenschaften
    }

    /// <summary>
    /// Does nothing when the list is null or empty. Otherwise the document is wrapped in a merged
    /// paginator, unless it already is one, and each stream is appended as a one-page paginator
    /// sharing the document's properties. The ref parameter is needed because the caller's variable
    /// may be swapped for the wrapper.
    /// </summary>
    public static void AddAttatchedStreams<TDataContext>(ref LSDocumentPaginator document, PrintStreamInfo info, TDataContext dataContext) where TDataContext : INotifyPropertyChanged
    {
      if (info.AttatchedPageStreams?.Count > 0)
      {
        // Reusing an existing merged paginator keeps repeated insertions from nesting one wrapper
        // inside another.
        var mergedDoc = document as MergedLSDocumentPaginator;
        if (mergedDoc == null)
          mergedDoc = new MergedLSDocumentPaginator(document.Properties, new DocumentPaginator[] { document });

        foreach (var page in info.AttatchedPageStreams)
          mergedDoc.Add(new SinglePageDocumentPaginator<TDataContext, XAMLPage>(page, dataContext, document.Properties));

        document = mergedDoc;
      }
    }

    /// <summary>
    /// The exception carries the flags so the caller can tell which filter left nothing.
    /// ToPrintPositionList calls this after filtering, so a non-empty input whose positions all
    /// fail the filter also throws.
    /// </summary>
    public static void CheckIfPositionListIsEmpty<T>(IEnumerable<T> items, PrintFlags? flags = null)
    {
      if (items.IsEmpty())
      {
        throw new NoItemsToPrintException(flags);
      }
    }

    public static LSDocumentPaginator CreateListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, IEnumerable<TListItem> items, DateTime printTime, String documentName, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TListItem : INotifyPropertyChanged where TPageControl : XAMLListPage
    {
      // Packs the print time and name into DocumentProperties and forwards to the overload below.
      return CreateListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(forms, dataContext, items, new DocumentProperties()
      {
        Date = printTime,
        Name = documentName
      }, documentType);
    }
    public static LSDocumentPaginator CreateListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, IEnumerable<TListItem> items, DocumentProperties properties, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TListItem : INotifyPropertyChanged where TPageControl : XAMLListPage
    {
      // CreateDocumentPaginator passes DocumentStream into the lambda, so the list page control
      // comes from the main form and the items fill its list.
      return CreateDocumentPaginator<TDataContext, TPageControl>(forms, dataContext, documentType, (s) => new ListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(s, dataContext, items, properties));
    }

    public static LSDocumentPaginator CreateSinglePageDocumentPaginator<TDataContext, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, DateTime printTime, String documentName, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TPageControl : XAMLPage
    {
      return CreateSinglePageDocumentPaginator<TDataContext, TPageControl>(forms, dataContext, new DocumentProperties()
      {
        Date = printTime,
        Name = documentName
      }, documentType);
    }

    public static LSDocumentPaginator CreateSinglePageDocumentPaginator<TDataContext, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, DocumentProperties properties, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TPageControl : XAMLPage
    {
      // Same as the list variant, but the main form yields a single page bound only to the data
      // context.
      return CreateDocumentPaginator<TDataContext, TPageControl>(forms, dataContext, documentType, (s) => new SinglePageDocumentPaginator<TDataContext, TPageControl>(s, dataContext, properties));
    }

    /// <summary>
    /// Returns null when there are no stored settings or no default form for the key;
    /// GetPrintStreamInfo then forces the selection dialog. The four forms load in parallel, and a
    /// null form ID gives a null result that leaves the matching property of the selection as
    /// constructed.
    /// </summary>
    public static PrintFormSelectionData GetDefaultFormFromSettings(PrintFormKey key)
    {
      DefaultPrintSettings settings = DefaultPrintSettings.LoadDefaultPrintSettings();
      if (settings == null) return null;

      DefaultPrintForm form = settings.GetForm(key);
      if (form == null) return null;

      PrintFormSelectionData result = new PrintFormSelectionData(key)
      {
        ShowFormSelectDialog = !form.FormAuswahlNichtAnzeigen
      };

      var firstTask = LoadDruckFormularAsync(form.FirstPageID);
      var docTask = LoadDruckFormularAsync(form.DocumentID);
      var lastTask = LoadDruckFormularAsync(form.LastPageID);
      var textblockTask = LoadDruckFormularAsync(form.TextBlockPageID);

      // Blocks the calling thread; a failed query in any loader surfaces here as an
      // AggregateException.
      Task.WaitAll(firstTask, docTask, lastTask, textblockTask);

      if (firstTask.Result != null)
        result.FirstPage = firstTask.Result;
      if (docTask.Result != null)
        result.Document = docTask.Result;
      if (lastTask.Result != null)
        result.LastPage = lastTask.Result;
      if (textblockTask.Result != null)
        result.TextBlockPage = textblockTask.Result;

      var companyInfo = new SimpleCompanyInfo();
      // The company comes from the main form's FirmenInfoID, or from the StandartFirma setting
      // when there is no main form or it has no company. If both are null, LoadFirmenInfoAsync
      // returns false and Company stays unset. The trailing Result blocks until the company
      // queries finish.
      bool isCompanySet = docTask.ContinueWith(t => PrintFormHelper.LoadFirmenInfoAsync(t.Result?.FirmenInfoID ?? LocalApplicationSettings.Current.SoftwareUsage.StandartFirma, companyInfo), TaskContinuationOptions.OnlyOnRanToCompletion).Unwrap().Result;

      if (isCompanySet)
        result.Company = companyInfo;

      return result;
    }

    /// <returns>
    /// Gibt null zurück wenn der User Abbrechen im Dialog gedrückt hat, sonst ein
    /// nicht null Stream Array mit mindestens einem Eintrag der nicht null ist.
    /// </returns>
    public static PrintStreamInfo GetPrintStreamInfo(PrintFormKey key, String documentName, Dispatcher uiDispatcher)
    {
      // The dialog is shown when the defaults ask for it or when there are none for the key.
      // Otherwise the stored forms are used as they are.
      PrintFormSelectionData data = GetDefaultFormFromSettings(key);

      // Without stored defaults the user must always pick the forms.
      if (data == null)
        data = new PrintFormSelectionData(key) { ShowFormSelectDialog = true };

      if (data.ShowFormSelectDialog)
      {
        // Invoke runs the dialog synchronously on the UI thread, so the reassignment of data
        // inside the lambda is visible once Invoke returns.
        uiDispatcher.Invoke(() =>
        {
          DruckDatenWahl dlg = new DruckDatenWahl(documentName, data);

          // Any result other than true, such as cancel or closing the window, discards the
          // selection.
          if (dlg.ShowDialog() != true)
            data = null;
        });
      }

      if (data == null)
        return null;

      // A selection without a main form also comes back as null from here, not only a cancelled
      // dialog.
      return LoadDruckFormularsIntoPrintInfo(data);
    }

    /// <summary>
    /// Selects all columns of the users whose IsCEO is true, ordered ascending by Anzeigename. The
    /// query has no company filter, so every company gets the same list.
    /// </summary>
    public static List<Objects.Permissions.User> LoadCEOs()
    {
      var users = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapAll<List<User>, User>(new Data.SQL.Builder.SelectBuilder()
      {
        Fields = Data.SQL.Builder.Field.All,
        From = Data.SQL.Builder.TableName.FromMappableObject<User>(),
        Where = Data.SQL.Builder.FieldValueComparer.FromMappableObject<User>(nameof(User.IsCEO), Data.SQL.Builder.Operator.Equal, true, true),
        OrderBy = Data.SQL.Builder.OrderBy.FromMappableObject<User>("Anzeigename", Data.SQL.Builder.SortDirection.Ascending, true),
      });

      return users;
    }

    public static PrintStreamInfo LoadDruckFormularsIntoPrintInfo(PrintFormSelectionData data)
    {
      // A main form is required; the first, last and text-block forms are optional.
      if (data == null || data.Document == null)
        return null;

      // Runs on an STA thread because CheckValidXaml builds WPF objects with XamlReader, which WPF
      // only allows on STA threads. Result blocks the caller until loading and validation are
      // done.
      return TaskHelper.ExecuteInSTAThread(() =>
      {
        var info = LoadIntoPrintInfoStreams(data);

        // Without a company in the selection, Firma, FirmaZusatzinfos and CEOs stay null on the
        // result.
        if (data.Company != null)
        {
          info.FirmaZusatzinfos = data.Company.FirmaZusatzinfos;
          info.Firma = data.Company.Firma;
          info.CEOs = data.Company.CEOs;
        }

        return info;
      }
      ).Result;
    }

    /// <summary>
    /// Returns false for a null id or null target. It also returns false when no FirmenInfo row
    /// matches; in that case info.Firma has already been overwritten with null. On success it fills
    /// the extra fields and the CEO list as well.
    /// </summary>
    public static async Task<bool> LoadFirmenInfoAsync(long? id, ICompanyInfo info)
    {
      if (id == null || info == null) return false;

      return await Task.Run(() =>
      {
        info.Firma = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<FirmenInfo>(id.Value);
        if (info.Firma == null) return false;
        info.FirmaZusatzinfos = LoadFirmenInfoFelder(id.Value);
        info.CEOs = LoadCEOs();
        return true;
      }
      );
    }

    public static FirmenInfoFeldCollection LoadFirmenInfoFelder(long id)
    {
      // Reads every FirmenInfoFeld row whose FirmaInfoID equals the company id and wraps them in a
      // collection.
      var sql = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapAll<List<FirmenInfoFeld>, FirmenInfoFeld>(new Data.SQL.Builder.SelectBuilder()
      {
        Fields = Data.SQL.Builder.Field.All,
        From = Data.SQL.Builder.TableName.FromMappableObject<FirmenInfoFeld>(),
        Where = Data.SQL.Builder.FieldValueComparer.FromMappableObject<FirmenInfoFeld>("FirmaInfoID", Data.SQL.Builder.Operator.Equal, id, true),
      });
      return new FirmenInfoFeldCollection(sql);
    }

    /// <summary>
    /// Example: ("Invoice", "42") gives "Invoice - 42", while ("Invoice", " ") gives just
    /// "Invoice".
    /// </summary>
    public static string MakeDocumentFileName(string title, string documentKeyValue)
    {
      if (string.IsNullOrWhiteSpace(documentKeyValue))
        return (title);

      return (title + " - " + documentKeyValue);
    }

    /// <summary>
    /// The positions are filtered and checked before any form is loaded or a dialog shown. An empty
    /// result therefore aborts with NoItemsToPrintException early. The method returns null when the
    /// user cancels the form selection; otherwise PrintData holds both the original and the copied
    /// print objects.
    /// </summary>
    public static PrintData<TItem, TPosition, TPrintItem, TPrintPosition> PreparePrint<TItem, TPosition, TPrintItem, TPrintPosition>(ProgressDialog progress, Dispatcher dispathcer, PrintFormKey formKey, TItem mainObject, IEnumerable<TPosition> positionItems, PrintFlags? flags, String title, string documentKeyValues)
      where TItem : MappableWWSObject
      where TPosition : PositionBase
      where TPrintItem : TItem, new()
      where TPrintPosition : TPosition, new()
    {
      progress.Title = title;
      progress.IsIndeterminate = true;
      progress.Message = (AppEx.AppFindString("printCheckingPositionsDotDotDot"));

      var printItem = new TPrintItem();
      // The print object is a new instance filled from the record, so data prepared for printing
      // does not touch the original object.
      printItem.UpdateWWSProperties(mainObject);

      ToPrintPositionList<TPosition, TPrintPosition>(positionItems, flags, out var positions);

      // Clears the progress text once the position check is done, since the form loading that
      // follows sets no message.
      progress.Message = null;

      var documentName = MakeDocumentFileName(title, documentKeyValues);
      var res = GetPrintStreamInfo(formKey, documentName, dispathcer);

      if (res == null)
        return null;

      return new PrintData<TItem, TPosition, TPrintItem, TPrintPosition>(
        formKey,
        res,
        mainObject,
        positionItems,
        flags,
        documentName,
        printItem,
        positions
      );
    }

    public static void ShowListPageDocumentPaginatorPeview<TDataContext, TListItem, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, IEnumerable<TListItem> items, DateTime printTime, String documentName, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TListItem : INotifyPropertyChanged where TPageControl : XAMLListPage
    {
      // The paginator is built on the calling thread; ShowPeview moves only the dialog onto the UI
      // dispatcher.
      ShowPeview(CreateListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(forms, dataContext, items, printTime, documentName, documentType));
    }

    public static void ShowPeview(LSDocumentPaginator paginator)
    {
      // Forces an 800 by 600 page size, replacing whatever size the paginator had.
      paginator.PageSize = new Size(800, 600);
      // Invoke blocks the caller until the preview call on the application dispatcher returns.
      Application.Current.Dispatcher.Invoke(() => PrintHelper.PreviewShowDialog(paginator));
    }

    public static Task ShowSinglePageDocumentPaginatorPeviewAsync<TDataContext, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, DateTime printTime, String documentName, PrintFormKey documentType) where TDataContext : INotifyPropertyChanged where TPageControl : XAMLPage
    {
      // Builds the paginator on an STA thread because its XAML pages create WPF objects; the
      // returned task completes after ShowPeview returns.
      return TaskHelper.ExecuteInSTAThread(() => ShowPeview(CreateSinglePageDocumentPaginator<TDataContext, TPageControl>(forms, dataContext, printTime, documentName, documentType)));
    }

    /// <summary>
    /// Stores printDate as the last print date (the column of property nameofPrintDate) of the
    /// printed rows of T with the IDs, so their windows and the next print show it.
    /// </summary>
    public static void StorePrintDate<T>(string nameofPrintDate, DateTime printDate, IEnumerable<long> ids) where T : MappableObjectID
    {
      // Issues a single UPDATE that sets that one column for every row whose ID is in ids.
      Data.ConnectionHandler.SqlExecuteNonQuery(new Data.SQL.Builder.UpdateBuilder()
      {
        TableName = Data.SQL.Builder.TableName.FromMappableObject<T>(),
        SetList = Data.SQL.Builder.KeyValuePair.FromMappableObject<T>(nameofPrintDate, printDate),
        Where = Data.SQL.Builder.InBuilder<long>.CreateFromMappableObject<T>(nameof(MappableObjectID.ID), ids)
      });
    }

    /// <summary>
    /// Positions that fail MatchesPrintFlagsFilter are skipped, and each match is copied into a new
    /// TPrintPos. The list is assigned before the emptiness check, which throws when nothing
    /// survives the filter.
    /// </summary>
    public static void ToPrintPositionList<TBase, TPrintPos>(IEnumerable<TBase> items, PrintFlags? flags, out List<TPrintPos> positions) where TBase : PositionBase where TPrintPos : TBase, new()
    {
      positions = new List<TPrintPos>();

      foreach (var item in items)
      {
        if (item.MatchesPrintFlagsFilter(flags))
        {
          var printPosition = new TPrintPos();
          printPosition.UpdateWWSProperties(item);
          positions.Add(printPosition);
        }
      }

      CheckIfPositionListIsEmpty(positions, flags);
    }

    public static void TrySetCompanyInfo(object obj, PrintStreamInfo res)
    {
      // Objects that do not implement ICompanyInfo are left untouched; SelectedCEO and
      // SelectedCEOName are not copied.
      if (obj is ICompanyInfo info)
      {
        info.Firma = res.Firma;
        info.FirmaZusatzinfos = res.FirmaZusatzinfos;
        info.CEOs = res.CEOs;
      }
    }

    /// <summary>
    /// Setzt die Commandkonverter, die die spezifischen Befehle für druckbare Textbausteinblöcke ausführen.
    /// </summary>
    public static void TrySetPrintTextBausteinCommands(object obj)
    {
      var textBaustein = obj as Printing.PrintObjects.IHaveTextBausteinBlock;
      if (textBaustein != null)
      {
        // Each call assigns a new PrintTextBausteinCommands, replacing any commands already set on
        // the block.
        textBaustein.TextBausteinBlock.SteuerungsCommands = new PrintTextBausteinCommands();
      }
    }

    public static void TrySetUserInfo(object obj, User user)
    {
      // Objects that do not implement IUserInfo are left untouched.
      if (obj is IUserInfo info)
      {
        info.User = user;
      }
    }

    /// <summary>
    /// Parses a copy of the stream as XAML and throws if that fails. The source is rewound first
    /// and left at its end afterwards. Both sources used here, a MemoryStream and a file stream,
    /// support the Length and Position this needs.
    /// </summary>
    private static void CheckValidXaml(System.IO.Stream str)
    {
      DependencyObject canvas = null;
      using (var mem = new MemoryStream())
      {
        mem.SetLength(str.Length);
        str.Position = 0;
        str.CopyTo(mem);
        mem.Position = 0;
        try
        {
          // The cast sits inside the try, so a root element that is not a DependencyObject also
          // ends in the localized exception.
          canvas = (DependencyObject)XamlReader.Load(mem);
        }
        catch (Exception e)
        {
          // Any parse or cast failure becomes a localized exception that keeps the original as
          // inner exception.
          throw new Exception(AppEx.AppFindString("errorWhileCheckingForValidPrintForm"), e); // Not valid xml
        }
      }

      if (canvas == null)
        throw new InvalidOperationException();
    }

    private static System.IO.Stream ContentToStream(DruckFormular df)
    {
      if (df == null) return null;

      // Direkt means Inhalt holds the XAML text itself, encoded as UTF-16. Datei means Inhalt is a
      // file path opened read-only. Any other type throws NotSupportedException.
      switch (df.InhalTyp)
      {
        case DruckInhaltType.Direkt:
          return new MemoryStream(Encoding.Unicode.GetBytes(df.Inhalt));

        case DruckInhaltType.Datei:
          return File.OpenRead(df.Inhalt);
      }

      throw new NotSupportedException("DruckInhaltType is not supported!");
    }

    private static System.IO.Stream ContentToStreamAndValidate(DruckFormular df)
    {
      var res = ContentToStream(df);

      // Null only when there is no form; existing content is always validated before it is
      // returned.
      if (res == null) return null;

      CheckValidXaml(res);
      return res;
    }

    /// <summary>
    /// The data context receives company, current user and text-block commands before any page is
    /// created, so the pages can bind to them. The resulting order is: first page, main pages, last
    /// page, text-block page, then attached pages. GroupName carries the form key's name.
    /// </summary>
    private static LSDocumentPaginator CreateDocumentPaginator<TDataContext, TPageControl>(PrintStreamInfo forms, TDataContext dataContext, PrintFormKey documentType, Func<Stream, LSDocumentPaginator> createPaginator) where TDataContext : INotifyPropertyChanged where TPageControl : XAMLPage
    {
      TrySetCompanyInfo(dataContext, forms);
      TrySetUserInfo(dataContext, PermissionManager.Current.CurrentUser);
      TrySetPrintTextBausteinCommands(dataContext);

      LSDocumentPaginator document = createPaginator(forms.DocumentStream);
      document.Properties.GroupName = documentType.ToString();

      if (forms.FirstDocumentStream != null)
        InsertSinglePage(ref document, forms.FirstDocumentStream, dataContext, 0);

      if (forms.LastDocumentStream != null)
        InsertSinglePage(ref document, forms.LastDocumentStream, dataContext);

      if (forms.TextblockDocumentStream != null)
      {
        var stream = forms.TextblockDocumentStream;

        // The text-block page binds to a wrapper around the data context that has its own command
        // set, not to the data context directly.
        var textBlock = new Printing.PrintObjects.PrintTextBausteine(dataContext)
        {
          SteuerungsCommands = new PrintTextBausteinCommands(),
        };
        InsertSinglePage(ref document, stream, textBlock);
      }

      AddAttatchedStreams(ref document, forms, dataContext);

      return document;
    }

    /// <summary>
    /// Fügt eine Seite an der Stelle index in das Dokument ein. Neue Seiten können durch ein MergedLSDocumentPaginator verbunden werden.
    /// </summary>
    private static void InsertSinglePage<TDataContext>(ref LSDocumentPaginator paginator, Stream stream, TDataContext dataContext, int? index = null) where TDataContext : INotifyPropertyChanged
    {
      if (paginator == null)
        throw new ArgumentNullException(nameof(paginator));

      if (stream == null)
        throw new ArgumentNullException(nameof(stream));

      // As in AddAttatchedStreams, an existing merged paginator is reused instead of wrapped
      // again.
      var mergedDoc = paginator as MergedLSDocumentPaginator;

      if (mergedDoc == null)
        mergedDoc = new MergedLSDocumentPaginator(paginator.Properties, new DocumentPaginator[] { paginator });

      var doc = new SinglePageDocumentPaginator<TDataContext, XAMLPage>(stream, dataContext, paginator.Properties);

      // A null index appends at the end; index 0 places the page before the main form's pages.
      if (index == null)
        mergedDoc.Add(doc);
      else
        mergedDoc.Insert(index.Value, doc);

      paginator = mergedDoc;
    }

    /// <summary>
    /// Follows the chain of forms linked through Anhang, starting at id. The first row is the form
    /// itself, which the caller has already loaded, so it is skipped. Each later form is validated
    /// and appended. Example: form 5 links to 8, and 8 to 12 with no further link, which appends
    /// the streams of 8 and 12.
    /// </summary>
    private static void LoadAttatchedStreams(long id, List<Stream> list)
    {
      bool first = true;
      while (true)
      {
        var sql = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<DruckFormular>(id);
        // A missing row ends the chain as well as a null Anhang.
        if (sql == null) break;

        if (first)
          first = false;
        else
          list.Add(ContentToStreamAndValidate(sql));

        if (sql.Anhang == null) break;

        id = sql.Anhang.Value;
      }
    }

    /// <summary>
    /// Returns null for a null id and otherwise queries on the thread pool. One SELECT returns the
    /// DruckFormular fields, the company Name as FirmaName and the attached form's Bezeichnung as
    /// AnhangName. The left join keeps forms that have no company.
    /// </summary>
    private static async Task<DruckFormular> LoadDruckFormularAsync(long? id)
    {
      if (id == null) return null;

      return await Task.Run(() =>
      {
        var select = new Data.SQL.Builder.SelectBuilder()
        {
          Fields = new Data.SQL.Builder.FieldCollection()
          {
            Data.SQL.Builder.TableName.FromMappableObject<DruckFormular>(),
            Data.SQL.Builder.Field.FromMappableObject<FirmenInfo, DruckFormular>("Name", nameof(DruckFormular.FirmaName)),
            new Data.SQL.Builder.SubqueryField()
            {
              Select = new Data.SQL.Builder.SelectBuilder()
              {
                Fields = Data.SQL.Builder.Field.FromMappableObject<DruckFormular>(nameof(DruckFormular.Bezeichnung), true),
                From = Data.SQL.Builder.TableName.FromMappableObject<DruckFormular>(),
                Where = Data.SQL.Builder.FieldComparer.FromMappableObject<DruckFormular, DruckFormular>(nameof(DruckFormular.ID), Data.SQL.Builder.Operator.Equal, nameof(DruckFormular.Anhang)),
              },
              Alias = MappableObject.GetFieldByPropertyName<DruckFormular>(nameof(DruckFormular.AnhangName), false),
            },
          },
          From = new Data.SQL.Builder.JoinBuilder()
          {
            Left = Data.SQL.Builder.TableName.FromMappableObject<DruckFormular>(),
            Join = Data.SQL.Builder.Join.Left,
            Right = Data.SQL.Builder.TableName.FromMappableObject<FirmenInfo>(),
            On = Data.SQL.Builder.FieldComparer.FromMappableObject<DruckFormular, FirmenInfo>(nameof(DruckFormular.FirmenInfoID), Data.SQL.Builder.Operator.Equal, "ID"),
          },
          Where = Data.SQL.Builder.FieldValueComparer.FromMappableObject<DruckFormular>(nameof(DruckFormular.ID), Data.SQL.Builder.Operator.Equal, id, true),
        };

        return Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<DruckFormular>(select);
      }
      );
    }

    /// <summary>
    /// First, last and text-block streams are null when their form is null. The attachments of the
    /// first page are followed before those of the main form, so they come first in the shared
    /// list. Attachments of the last and text-block forms are not followed.
    /// </summary>
    private static PrintStreamInfo LoadIntoPrintInfoStreams(PrintFormSelectionData data)
    {
      //Anlegen der Streams

      //Laden der Streams

      //Anhänge, die noch geladen werden müssen
      var printInfo = new PrintStreamInfo()
      {
        AttatchedPageStreams = new List<System.IO.Stream>(),
        FirstDocumentStream = ContentToStreamAndValidate(data.FirstPage),
        LastDocumentStream = ContentToStreamAndValidate(data.LastPage),
        TextblockDocumentStream = ContentToStreamAndValidate(data.TextBlockPage)
      };

      if (data.FirstPage != null)
      {
        LoadAttatchedStreams(data.FirstPage.ID, printInfo.AttatchedPageStreams);
      }

      //Hauptseite laden
      printInfo.DocumentStream = ContentToStreamAndValidate(data.Document);
      // data.Document is non-null here because LoadDruckFormularsIntoPrintInfo returns early
      // otherwise.
      LoadAttatchedStreams(data.Document.ID, printInfo.AttatchedPageStreams);

      return printInfo;
    }

    #endregion Methoden
  }
}
