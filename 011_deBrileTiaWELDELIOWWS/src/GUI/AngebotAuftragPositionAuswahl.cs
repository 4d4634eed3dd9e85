using System.Collections.Generic;
using System.Windows;

using MahApps.Metro.IconPacks;

using de.BrileTia.Core.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Pick dialog over the positions handed in by the caller. It is centered on its owner and
    /// allows single selection by default.
    /// </summary>
    class AngebotAuftragPositionAuswahl : AuswahlDialog<AngebotAuftragPosition>
    {
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

        public AngebotAuftragPositionAuswahl(IEnumerable<AngebotAuftragPosition> items, bool isMultiSelect = false) : base(AppEx.CurrentAppEx.FindString("positions"), isMultiSelect, WindowStartupLocation.CenterOwner)
        {
            AuswahlInfos = new AuswahlInfos.AngebotAuftragPositionAuswahlInfo(items);
        }
    }
}
