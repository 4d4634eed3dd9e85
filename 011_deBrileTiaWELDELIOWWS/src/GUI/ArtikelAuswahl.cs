using System.Collections.Generic;
using System.Linq;
using System.Windows;

using de.BrileTia.Core.Data;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class ArtikelAuswahl : AuswahlDialog<Artikel>
    {
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

        /// <summary>
        /// The cast selects the ID overload, so a null blacklist reaches ArtikelAuswahlInfos.
        /// </summary>
        public ArtikelAuswahl(bool multiSelect = false, bool addArtikelButtonEnabled = false) : this((IEnumerable<long>)null, multiSelect, addArtikelButtonEnabled)
        {
        }

        /// <summary>
        /// blacklist must not be null here, because Select on null throws ArgumentNullException.
        /// The IDs are projected lazily, at enumeration time.
        /// </summary>
        public ArtikelAuswahl(IEnumerable<ArtikelBase> blacklist, bool multiSelect = false, bool addArtikelButtonEnabled = false) : this(blacklist.Select(i => i.ID), multiSelect, addArtikelButtonEnabled)
        {
        }

        public ArtikelAuswahl(IEnumerable<long> blacklist, bool multiSelect = false, bool addArtikelButtonEnabled = false) : base(AppEx.CurrentAppEx.FindString("articleSelection"), multiSelect)
        {
            AuswahlInfos = new AuswahlInfos.ArtikelAuswahlInfos(blacklist);

            // AddCommand is only set when the add button is requested.
            if (addArtikelButtonEnabled)
                AddCommand = new RelayICommand<ArtikelListViewModel>(OnAddArtikel);
        }        

        private void OnAddArtikel(ArtikelListViewModel viewModel)
        {
            var artikelErstellenBearbeiten = new ArtikelErstellenBearbeiten();

            artikelErstellenBearbeiten.ShowDialog();

            // The list is cleared once the editor closes, whether or not an article was saved.
            viewModel.Items = null;
        }
    }
}
