/*
 * Selection dialog for Textbaustein entries. Its three constructors all end in the ID-based one,
 * which passes the blacklist IDs to TextbausteinErstellenBearbeitenInfos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class TextbausteinAuswahl : AuswahlDialog<Textbaustein>
    {

        /// <summary>
        /// The cast picks the IEnumerable&lt;long&gt; overload, since a plain null would match two
        /// constructors.
        /// </summary>
        public TextbausteinAuswahl() : this((IEnumerable<long>)null)
        {

        }

        /// <summary>
        /// A null list stays null through the ?. operator; otherwise the entries are mapped to
        /// their IDs.
        /// </summary>
        public TextbausteinAuswahl(IEnumerable<Textbaustein> blacklist) : this(blacklist?.Select(i=>i.ID))
        {

        }

        public TextbausteinAuswahl(IEnumerable<long> blacklist) : base(AppEx.CurrentAppEx.FindString("textBlock"), false, WindowStartupLocation.CenterOwner, true)
        {
            AuswahlInfos = new AuswahlInfos.TextbausteinErstellenBearbeitenInfos(blacklist);
        }

        public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

    }
}
