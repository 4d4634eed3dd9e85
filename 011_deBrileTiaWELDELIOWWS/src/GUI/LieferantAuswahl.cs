/*
 * Supplier picker in which each public constructor chooses a list view model: plain, filtered by a
 * blacklist of supplier objects or IDs, or limited to the suppliers of an offer or order position.
 * Every constructor passes through the private one, which wraps the view model in a selection info
 * object.
 */
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class LieferantAuswahl : AuswahlDialog<Lieferant>
  {
    public LieferantAuswahl(bool isMultiSelect)
      :this(new LieferantListViewModel(), isMultiSelect)
    {
    }
    public LieferantAuswahl()
      : this(false)
    {
    }
    public LieferantAuswahl(IEnumerable<LieferantBase> blacklist, bool isMultiSelect = false)
      :this(new LieferantListViewModelWithSupplierBlacklist(blacklist), isMultiSelect)
    {

    }
    public LieferantAuswahl(IEnumerable<long> blacklist, bool isMultiSelect = false)
      : this(new LieferantListViewModelWithSupplierBlacklist(blacklist), isMultiSelect)
    {

    }
    /// <summary>
    /// Unlike the other constructors, this one defaults to multi-select.
    /// </summary>
    public LieferantAuswahl(AngebotAuftragPosition position, bool isMultiSelect = true)
      : this(new LieferantenOnAngebotAuftragPositionListViewModel(position), isMultiSelect)
    {

    }

    private LieferantAuswahl(LieferantListViewModel viewModel, bool isMultiSelect)
      : base(AppEx.CurrentAppEx.FindString("supplier"), isMultiSelect, WindowStartupLocation.CenterOwner, true)
    {
      this.AuswahlInfos = new AuswahlInfos.LieferantAuswahlInfos(viewModel);
    }
    public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
  }
}
