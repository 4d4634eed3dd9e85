/*
 * Prepares supplier inquiries for printing and tracks, per supplier, how many inquiry positions
 * there are and how many are marked for print. Load queries all inquiries on an offer's positions,
 * then the suppliers involved with their default last page. It builds one instance per supplier
 * with its address, contact, forms and positions. Setting Positions subscribes to each position's
 * change events, so toggling a position's IncludeInPrint recounts the totals. While IsInitializing
 * is set those events are ignored, and the count is redone once initialization ends.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class LieferantenAnfragePrintInfo : NotifyBase, IIncludeInPrint
  {
    private int _CountOfPositions;
    /// <summary>
    /// Number of positions whose IncludeInPrint is true; it is counted in the same pass as
    /// CountOfPositions, so it is never larger.
    /// </summary>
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
        // HasPositionsToPrint is computed from this count, so its change is raised here as well.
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
        // Handlers are detached from the old positions first, so a position no longer in this list
        // cannot trigger a recount.
        if (_Positions is not null)
        {
          foreach (var item in _Positions)
            item.PropertyChanged -= PositionItem_PropertyChanged;
        }

        _Positions = value;

        if (_Positions is not null)
        {
          foreach (var item in _Positions)
            item.PropertyChanged += PositionItem_PropertyChanged;
        }

        RaisePropertyChanged(nameof(Positions));
        // Totals are recounted right away; a null list gives zero for both.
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

    /// <summary>
    /// One entry per supplier of the inquiries on the offer's positions, in name order, with its
    /// inquired positions in position order; those not yet printed are marked for print. Each
    /// entry gets a copy of forms, whose last page the supplier's own last page replaces.
    /// </summary>
    public static List<LieferantenAnfragePrintInfo> Load(Angebot angebot, IEnumerable<AngebotAuftragPosition> positionen, PrintFormSelectionData forms)
    {
      // Each row joins an inquiry to its offer position and is limited to positions of the given
      // offer. The listed fields are mapped onto PrintLieferantenanfragePosition under the renamed
      // properties.
      var select = new SelectBuilder()
      {
        Fields = new FieldCollection
        {
          TableName.FromMappableObject<Artikel>(),
          Field.FromMappableObject<Lieferantenanfrage, PrintLieferantenanfragePosition>(nameof(Lieferantenanfrage.ID), nameof(PrintLieferantenanfragePosition.LieferantenanfrageID)),
          Field.FromMappableObject<Lieferantenanfrage, PrintLieferantenanfragePosition>(nameof(Lieferantenanfrage.LieferantID), nameof(PrintLieferantenanfragePosition.LieferantID)),
          Field.FromMappableObject<Lieferantenanfrage, PrintLieferantenanfragePosition>(nameof(Lieferantenanfrage.Anfragemenge), nameof(PrintLieferantenanfragePosition.AnfrageMengeLiferantenanfrage)),
          Field.FromMappableObject<Lieferantenanfrage, PrintLieferantenanfragePosition>(nameof(Lieferantenanfrage.LastPrintDate), nameof(PrintLieferantenanfragePosition.DateOfLastPrint)),
          Field.FromMappableObject<Lieferantenanfrage, PrintLieferantenanfragePosition>(nameof(Lieferantenanfrage.Freitext), nameof(PrintLieferantenanfragePosition.FreitextLieferantenanfrage)),
          Field.FromMappableObject<AngebotAuftragPosition, PrintLieferantenanfragePosition>(nameof(AngebotAuftragPosition.ID), nameof(PrintLieferantenanfragePosition.IDAnfragePosition)),
          Field.FromMappableObject<AngebotAuftragPosition, PrintLieferantenanfragePosition>(nameof(AngebotAuftragPosition.Anfragemenge), nameof(PrintLieferantenanfragePosition.AnfrageMengeAngebot)),
          Field.FromMappableObject<AngebotAuftragPosition, PrintLieferantenanfragePosition>(nameof(AngebotAuftragPosition.Position), nameof(PrintLieferantenanfragePosition.Position)),
        },
        From = JoinBuilder.FromMappableRelation<Lieferantenanfrage, AngebotAuftragPosition>(),
        Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AngebotID), Operator.Equal, angebot.ID),
      };
      // The article join takes false and the calculation join true as first argument. The
      // calculation join also adds its quantity as MengeKalkulation.
      select.AddSelectAndJoin<AngebotAuftragPosition, Artikel>(false, nameof(AngebotAuftragPosition.ArtikelID), nameof(Artikel.ID));
      select.AddSelectAndJoin<AngebotAuftragPosition, CalculationWithTradeCalculation>(true, nameof(AngebotAuftragPosition.KalkulationID), nameof(CalculationWithTradeCalculation.ID),
        Field.FromMappableObject<CalculationWithTradeCalculation, PrintLieferantenanfragePosition>(nameof(CalculationWithTradeCalculation.Menge), nameof(PrintLieferantenanfragePosition.MengeKalkulation)));
      var positions = ConnectionHandler.SqlExecuteMapAll<List<PrintLieferantenanfragePosition>, PrintLieferantenanfragePosition>(select);

      // Only suppliers that occur in the positions are read, each once: positions of suppliers 3,
      // 3 and 7 give an IN list of 3 and 7. The left join keeps suppliers without a default last
      // page; their form columns come back empty.
      var lieferanten = ConnectionHandler.SqlExecuteMapAll<List<LieferantenanfragenDruckenForm>, LieferantenanfragenDruckenForm>(new SelectBuilder()
      {
        Fields = new FieldCollection { TableName.FromMappableObject<Lieferant>(), TableName.FromMappableObject<DruckFormular>() },
        From = JoinBuilder.FromMappableObject<Lieferant, DruckFormular>(Join.Left, nameof(Lieferant.StandardLetztSeite), right: nameof(DruckFormular.ID)),
        Where = InBuilder<long>.CreateFromMappableObject<Lieferant>(nameof(Lieferant.ID), positions.Select(p => p.LieferantID).Distinct()),
        OrderBy = OrderBy.FromMappableObject<Lieferant>(nameof(Lieferant.Name)),
      });

      // ConvertAll keeps the name order of the supplier query.
      return lieferanten.ConvertAll(lieferant =>
      {
        var anfrage = new PrintLieferantenanfage() { AngebotAuftrag = angebot };
        anfrage.UpdateWWSProperties(lieferant);
        // The inquiry goes to the supplier's inquiry address and contact, else to its main address.
        var adresse = lieferant.Anfrageadresse ?? lieferant.Standartadresse;
        // With neither address set, Adresse is left unset.
        if (adresse.HasValue)
          anfrage.Adresse = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<PersonenAdresse>(adresse.Value);
        if (lieferant.AnfrageAnsprechpartner.HasValue)
          anfrage.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(lieferant.AnfrageAnsprechpartner.Value);

        // Cloning keeps one supplier's last page from changing the forms passed in or those of
        // other suppliers.
        var selectedForms = forms.Clone();
        selectedForms.LastPage = lieferant.LastPage ?? forms.LastPage;

        var lieferantPositions = positions.FindItems(p => p.LieferantID == lieferant.ID);
        foreach (var position in lieferantPositions)
        {
          // The offer position is looked up in the passed collection by the ID read from the
          // database. Its unit of measure is then copied onto the print position.
          position.AngebotAuftragPosition = PrintAngebotAuftragPositionHelper.Create(positionen.FindItem(p => p.ID == position.IDAnfragePosition));
          position.Mengeneinheit = position.AngebotAuftragPosition.Mengeneinheit;
          // Already printed positions start unmarked; all others start marked for print.
          position.IncludeInPrint = !position.WasPrinted;
        }
        lieferantPositions.Sort();

        // Positions is assigned in the initializer, which attaches the change handlers and sets
        // both counts.
        return new LieferantenAnfragePrintInfo() { LieferantID = lieferant.ID, Lieferantenanfage = anfrage, SelectedPrintForms = selectedForms, Positions = lieferantPositions };
      });
    }

    /// <summary>
    /// Position changes are ignored while initializing, so the totals are recounted once when
    /// initialization ends.
    /// </summary>
    protected override void OnIsInitializingChanged(bool isInitializing)
    {
      base.OnIsInitializingChanged(isInitializing);
      if (!isInitializing)
        UpdatePositionCount();
    }

    private void PositionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // During initialization many positions may change at once; returning here avoids one recount
      // per change.
      if (IsInitializing)
        return;

      if (e.PropertyName == nameof(PrintLieferantenanfragePosition.IncludeInPrint))
        UpdatePositionCount();
    }

    /// <summary>
    /// Counts all positions and those marked for print in one pass. For example, three positions
    /// with two marked give 3 and 2, so HasPositionsToPrint becomes true.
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
