using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    // The evaluation windows of the main window, one per selection info.
    class Angebote : AuswertungBase
    {
        public Angebote() : base(new AngebotAuswertungInfos(), AppEx.AppFindString("offers"), true) { }
    }

    class Auftraege : AuswertungBase
    {
        public Auftraege() : base(new AuftragAuswertungInfos(), AppEx.AppFindString("assignments"), true) { }
    }

    class Lieferscheine : AuswertungBase
    {
        public Lieferscheine() : base(new LieferscheinAuswertungInfos(), AppEx.AppFindString("deliveryNotes"), true) { }
    }

    class AuftragsBestandAuswertung : AuswertungBase
    {
        public AuftragsBestandAuswertung() : base(new AuftragsBestandAuswahlInfos(), AppEx.AppFindString("orderBacklog"), true) { }
    }

    class LagerbestandAuswertung : AuswertungBase
    {
        public LagerbestandAuswertung() : base(new LagerbestandAuswahlInfo(null), AppEx.AppFindString("stock"), true) { }
    }

    class OffeneGuetepruefungenAuswertung : AuswertungBase
    {
        public OffeneGuetepruefungenAuswertung() : base(new OffeneGuetepruefungenAuswahlInfo(), AppEx.AppFindString("openQualityChecks"), true) { }
    }
}
