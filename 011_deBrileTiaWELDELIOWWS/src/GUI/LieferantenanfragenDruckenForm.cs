/*
 * Supplier record extended with print settings for an inquiry: company info, document, first, last
 * and text-block pages, and print flags. Each setting raises a change notification when set. Map
 * fills the supplier from a query row and, when the row also holds a print form, builds LastPage
 * from the same row.
 */
using System.Collections.Concurrent;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using de.BrileTia.Core.Mapper;
using System;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class LieferantenanfragenDruckenForm : Lieferant
  {
    private SimpleCompanyInfo _CompanyInfo;

    private DruckFormular _Document;

    private DruckFormular _FirstPage;

    private DruckFormular _LastPage;
    private bool _Print;
    /// <summary>
    /// Starts true, unlike Print, which starts false.
    /// </summary>
    private bool _PrintAlreadyPrintedPositions = true;

    private DruckFormular _TextBlock;

    public SimpleCompanyInfo CompanyInfo
    {
      get => _CompanyInfo;
      set
      {
        _CompanyInfo = value;
        RaisePropertyChanged(nameof(CompanyInfo));
      }
    }

    public DruckFormular Document
    {
      get => _Document;
      set
      {
        _Document = value;
        RaisePropertyChanged(nameof(Document));
      }
    }

    public DruckFormular FirstPage
    {
      get => _FirstPage;
      set
      {
        _FirstPage = value;
        RaisePropertyChanged(nameof(FirstPage));
      }
    }

    public DruckFormular LastPage
    {
      get => _LastPage;
      set
      {
        _LastPage = value;
        RaisePropertyChanged(nameof(LastPage));
      }
    }

    public bool Print
    {
      get => _Print;
      set
      {
        _Print = value;
        RaisePropertyChanged(nameof(Print));
      }
    }

    public bool PrintAlreadyPrintedPositions
    {
      get => _PrintAlreadyPrintedPositions;
      set
      {
        _PrintAlreadyPrintedPositions = value;
        RaisePropertyChanged(nameof(PrintAlreadyPrintedPositions));
      }
    }

    public PrintFormHelper.PrintStreamInfo PrintInfos { get; set; }

    public DruckFormular TextBlockPage
    {
      get => _TextBlock;
      set
      {
        _TextBlock = value;
        RaisePropertyChanged(nameof(TextBlockPage));
      }
    }

    public override void Map(ColumnValueSource source, MapConversionFlags flags)
    {
      base.Map(source, flags);

      // ID here is resolved as a DruckFormular property name, so the form's column is checked
      // rather than the supplier's. That column is DBNull when the left join found no form.
      // LastPage then stays null, and Load falls back to the shared forms' last page.
      if (!(source[MappableObject.GetFieldByPropertyName<DruckFormular>(nameof(ID))] is DBNull))
      {
        LastPage = new DruckFormular();
        LastPage.Map(source, flags);
      }
    }
  }
}
