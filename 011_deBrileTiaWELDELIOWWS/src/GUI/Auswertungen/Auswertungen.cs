using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;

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
        public LagerbestandAuswertung() : base(new LagerbestandAuswahlInfo(null), AppEx.AppFindString("stock"), true)
        {
            // The filter is kept with the window state: stored when the window closes, restored
            // when it is opened again.
            var vModel = (LagerbestandViewModel)DataContext;
            var windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            windowStatesHandler.AdditionalDataLoadedEvent += (s, e) =>
            {
                if (e.Value is LagerbestandFilterSettings settings)
                {
                    vModel.UseLimit = settings.Limit;
                    vModel.RangeStart = settings.RangeStart;
                    vModel.RangeEnd = settings.RangeEnd;
                    vModel.NotZero = settings.NotZero;
                }
            };
            windowStatesHandler.PreviewSaveEvent += (s, e) => e.Value.Additional = new LagerbestandFilterSettings { Limit = vModel.UseLimit, RangeStart = vModel.RangeStart, RangeEnd = vModel.RangeEnd, NotZero = vModel.NotZero };
        }
    }

    class OffeneGuetepruefungenAuswertung : AuswertungBase
    {
        public OffeneGuetepruefungenAuswertung() : base(new OffeneGuetepruefungenAuswahlInfo(), AppEx.AppFindString("openQualityChecks"), true)
        {
            // As for the stock: the filter is stored on close and restored on opening. The view
            // model's ranges keep their handler, so the stored dates are copied into them.
            var vModel = (OffeneGuetepruefungenViewModel)DataContext;
            var windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            windowStatesHandler.AdditionalDataLoadedEvent += (s, e) =>
            {
                if (e.Value is OffeneGuetepruefungenSettings settings)
                {
                    vModel.CheckOnRange.StartDate = settings.CheckOnRange.StartDate;
                    vModel.CheckOnRange.EndDate = settings.CheckOnRange.EndDate;
                    vModel.CheckedOnRange.StartDate = settings.CheckedOnRange.StartDate;
                    vModel.CheckedOnRange.EndDate = settings.CheckedOnRange.EndDate;
                    vModel.JustUnchecked = settings.JustUnchecked;
                }
            };
            windowStatesHandler.PreviewSaveEvent += (s, e) => e.Value.Additional = new OffeneGuetepruefungenSettings { CheckOnRange = vModel.CheckOnRange, CheckedOnRange = vModel.CheckedOnRange, JustUnchecked = vModel.JustUnchecked };
        }
    }
}
