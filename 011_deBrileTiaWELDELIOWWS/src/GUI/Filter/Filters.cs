using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Filter
{
    // Filters of the selection windows; each binds to the list view model in its DataContext.

    class AngebotAuswahlFilterControl : FilterPanel
    {
        public AngebotAuswahlFilterControl()
        {
            AddSelect("customer", "SelectedKunde.Name", "SelectKundeCommand", "ClearSelectKundeCommand");
            AddMulti("status", "SelectedStatusFilter");
            AddEnum("type", "SelectedType", typeof(AngebotAuftragType));
            AddRange("requestDate", "AnfageDatumRange");
            AddRange("dateOfEntry", "ErfassungsDatumRange");
            AddRange("dueOn", "DueOnFilter");
        }
    }

    class ArtikelAuswahlFilter : FilterPanel
    {
        public ArtikelAuswahlFilter()
        {
            AddSelect("supplier", "SelectedLieferant.Name", "SelectLieferantCommand", "ClearSelectedLieferantCommand");
            AddCheck("childItems", "HasChildItemsFilter", true);
            AddCheck("usedAsMainPosition", "HasParentItemsFilter", true);
        }
    }

    class AuftragAuswahlFilter : FilterPanel
    {
        public AuftragAuswahlFilter()
        {
            AddSelect("customer", "SelectedKunde.Name", "SelectKundeCommand", "ClearSelectKundeCommand");
            AddMulti("status", "SelectedStatusFilter");
            AddEnum("type", "SelectedType", typeof(AngebotAuftragType));
            AddRange("date", "Datum");
            AddRange("dueOn", "DueOnFilter");
        }
    }

    class BestellungAuswahlFilter : FilterPanel
    {
        public BestellungAuswahlFilter()
        {
            AddSelect("supplier", "SelectedLieferant.Name", "SelectLieferantCommand", "ClearSelectLieferantCommand");
            AddMulti("status", "SelectedStatusFilter");
            AddRange("date", "Datum");
        }
    }

    class EingangsRechnungFilter : FilterPanel
    {
        public EingangsRechnungFilter()
        {
            AddSelect("supplier", "LieferantFilter.Name", "SelectLieferantFilterCommand", "ClearLieferantFilterCommand");
            AddSelect("order", "BestellungFilter.ID", "SelectBestellungFilterCommand", "ClearBestellungFilterCommand");
            AddEnum("type", "TypeFilter", typeof(RechnungTyp));
        }
    }

    class LieferantenAuswahlFilter : FilterPanel
    {
        public LieferantenAuswahlFilter()
        {
            AddSelect("fieldOfExpertise", "SelectedLieferantenFachgebiet.Bezeichnung", "SelectLieferantenFachgebietCommand", "RemoveSelectLieferantenFachgebietCommand");
        }
    }

    class LieferantenanfragenFilter : FilterPanel
    {
        public LieferantenanfragenFilter()
        {
            AddSelect("supplier", "SupplierFilter.Item.Name", "SupplierFilter.SelectCommand", "SupplierFilter.ClearCommand");
            AddMulti("status", "SelectedStatusFilter");
            AddRange("requestDate", "RequestDateFilter");
            AddRange("feedbackDate", "FeedbackDateFilter");
        }
    }

    class LieferscheinAuswahlFilter : FilterPanel
    {
        public LieferscheinAuswahlFilter()
        {
            AddSelect("customer", "Kunde.Name", "SelectKundeCommand", "ClearKundeKommand");
            AddMulti("status", "SelectedStatusFilter");
            AddRange("date", "DatumRange");
        }
    }

    class MaterialbeistellungAuswahlFilter : FilterPanel
    {
        public MaterialbeistellungAuswahlFilter()
        {
            AddSelect("supplier", "SelectedLieferant.Name", "SelectLieferantCommand", "ClearSelectedLieferantCommand");
            AddEnum("status", "Status", typeof(MaterialbeistellungStatus));
            AddRange("date", "Datum");
        }
    }

    class RehnungAuswahlFilter : FilterPanel
    {
        public RehnungAuswahlFilter()
        {
            AddSelect("customer", "SelectedKunde.Name", "SelectKundeCommand", "ClearSelectKundeCommand");
            AddEnum("status", "SelectedStatus", typeof(RechnungStatus));
            AddRange("date", "DatumRange");
            AddRange("dueOn", "DueOnFilter");
            AddRange("payedOn", "PaidOnFilter");
        }
    }

    class ZeichnungAuswahlFilter : FilterPanel
    {
        public ZeichnungAuswahlFilter()
        {
            AddSelect("item", "SelectedArtikel.Bezeichnung", "SelectArtikelCommand", "ClearSelectArtikelCommand");
        }
    }
}
