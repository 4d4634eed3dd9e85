using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  /// <summary>
  /// Print state for one supplier inquiry: chosen forms, the include flag and counts of positions
  /// that are marked for print.
  /// </summary>
  internal class LieferantenAnfragePrintInfo : NotifyBase, IIncludeInPrint
  {
    private int _CountOfPositions;
    private int _CountOfPositionsToPrint;
    private bool _IncludeInPrint = true;
    private bool _IsSelected;
    private IEnumerable<PrintLieferantenanfragePosition>? _Positions;
    private PrintFormSelectionData _SelectedPrintForms;

    public int CountOfPositions
    {
      get => _CountOfPositions;
      private set
      {
        _CountOfPositions = value;
        RaisePropertyChanged(nameof(CountOfPositions));
      }
    }

    public int CountOfPositionsToPrint
    {
      get => _CountOfPositionsToPrint;
      private set
      {
        _CountOfPositionsToPrint = value;
        RaisePropertyChanged(nameof(CountOfPositionsToPrint));
        // HasPositionsToPrint depends on this count, so its change is raised here as well.
        RaisePropertyChanged(nameof(HasPositionsToPrint));
      }
    }

    public bool HasPositionsToPrint => CountOfPositionsToPrint > 0;

    public bool IncludeInPrint
    {
      get => _IncludeInPrint;
      set
      {
        _IncludeInPrint = value;
        RaisePropertyChanged(nameof(IncludeInPrint));
      }
    }

    public bool IsSelected
    {
      get => _IsSelected;
      set
      {
        _IsSelected = value;
        RaisePropertyChanged(nameof(IsSelected));
      }
    }

    public PrintLieferantenanfage Lieferantenanfage { get; set; }

    public long LieferantID { get; set; }

    public IEnumerable<PrintLieferantenanfragePosition>? Positions
    {
      get => _Positions;
      set
      {
        // The handler is detached from the old positions before the new ones are attached, so a
        // replaced list stops updating the counts.
        if (_Positions is not null)
        {
          foreach (var item in _Positions)
            item.PropertyChanged -= PositionItem_PropertyChanged;
        }

        _Positions = value;

        if (_Positions is not null)
        {
          // The sequence is enumerated more than once here and in UpdatePositionCount, so it
          // should be a materialised collection.
          foreach (var item in _Positions)
            item.PropertyChanged += PositionItem_PropertyChanged;
        }

        RaisePropertyChanged(nameof(Positions));
        UpdatePositionCount();
      }
    }

    public PrintFormHelper.PrintStreamInfo PrintStreamInfo { get; set; }

    public PrintFormSelectionData SelectedPrintForms
    {
      get => _SelectedPrintForms;
      set
      {
        _SelectedPrintForms = value;
        RaisePropertyChanged(nameof(SelectedPrintForms));
      }
    }

    public ConcurrentBag<PrintLieferantenanfragePosition> UnorderedPositions { get; } = new();

    protected override void OnIsInitializingChanged(bool isInitializing)
    {
      base.OnIsInitializingChanged(isInitializing);
      // Counts are refreshed once when initialisation ends, because changes to positions are
      // ignored while it runs.
      if (!isInitializing)
        UpdatePositionCount();
    }

    private void PositionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (IsInitializing)
        return;

      // Only a change to a position's IncludeInPrint affects the counts.
      if (e.PropertyName == nameof(PrintLieferantenanfragePosition.IncludeInPrint))
        UpdatePositionCount();
    }

    /// <summary>
    /// Example: five positions, three of them marked for print, give CountOfPositions 5 and
    /// CountOfPositionsToPrint 3. Null positions give 0 and 0.
    /// </summary>
    private void UpdatePositionCount()
    {
      var count = 0;
      var countPrint = 0;
      if (Positions is not null)
      {
        foreach (var item in Positions)
        {
          count++;
          if (item.IncludeInPrint)
            countPrint++;
        }
      }

      CountOfPositions = count;
      CountOfPositionsToPrint = countPrint;
    }
  }
}
