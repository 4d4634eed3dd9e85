using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Delivery-note line for printing, carrying the source offer/order position and the article so
    /// the layout can show their details.
    /// </summary>
    public class PrintLieferscheinPosition : LieferscheinPosition
    {
        private AngebotAuftragPosition _AngebotAuftragPosition;
        public AngebotAuftragPosition AngebotAuftragPosition
        {
            get { return _AngebotAuftragPosition; }
            set { _AngebotAuftragPosition = value; RaisePropertyChanged(); }
        }

        private Artikel _Artikel;
        public Artikel Artikel
        {
            get { return _Artikel; }
            set { _Artikel = value; RaisePropertyChanged(); }
        }
    }
}
