using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Klasse für den Ausdruck von Stücklistenartikeln.
    /// </summary>
    public class PrintStuecklisteArtikel : LinkArtikelBase
    {
        #region Felder

        /// <summary>
        /// Marks an entry that is printed as the main item of the parts list rather than as a
        /// component.
        /// </summary>
        private bool _IsMainItem;

        #endregion

        #region Properties

        /// <summary>
        /// Platzhalter für Artikel die als Hauptartikel (Sonderteil) aufgenommen werden können.
        /// </summary>
        public bool IsMainItem
        {
            get { return _IsMainItem; }
            set
            {
                _IsMainItem = value;
                RaisePropertyChanged("IsMainItem");
            }
        }

        #endregion
    }
}
