/*
 * Supplies offer notifications from one query that joins each Angebot to its Kunde. The query
 * selects the offer ID, due date, offer/job number and customer name. The base source receives
 * "FaelligAm" as the due-date property and a warning offset read from local settings. Each row
 * maps onto NotificationMappableObjectID for the offer editor.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using static de.BrileTia.Data.SQL.Builder.Field;
using static de.BrileTia.Data.SQL.Builder.FieldComparer;
using static de.BrileTia.Data.SQL.Builder.FieldValueComparer;
using static de.BrileTia.Data.SQL.Builder.JoinBuilder;
using static de.BrileTia.Data.SQL.Builder.TableName;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications.Sources
{
    class NotificationSourceOverdueOffers : NotificationSourceMappableObjectID<Angebot, AngebotErstellenBearbeiten>
    {
        public override string SourceName => AppEx.AppFindString("offer");

        protected override string DueOnPropertyName => "FaelligAm";

        protected override int GetWarnOffsetInDays { get => LocalApplicationSettings.Current.Notification.OfferIsDueDaysBefore; }

        /// <summary>
        /// Only the Status condition filters here, dropping offers whose status is
        /// AngebotVersendet. The query applies no date condition of its own.
        /// </summary>
        protected override SelectBuilder GetSelectBuilder() => new SelectBuilder()
        {
            Fields = new FieldCollection()
            {
                FromMappableObject<Angebot, NotificationMappableObjectID<AngebotErstellenBearbeiten>>(nameof(Angebot.ID), nameof(NotificationMappableObjectID<AngebotErstellenBearbeiten>.ID)),
                FromMappableObject<Angebot, Notification>(nameof(Angebot.FaelligAm), nameof(Notification.DueOn)),
                FromMappableObject<Angebot, Notification>(nameof(Angebot.AngebotAuftragNummer), nameof(Notification.Kommissionsnummer)),
                FromMappableObject<Kunde, Notification>(nameof(Kunde.Name), nameof(Notification.Name))
            },
            From = JoinBuilder.FromMappableRelation<Angebot, Kunde>(),
            Where = FromMappableObject<Angebot>(nameof(Angebot.Status), Operator.NotIn, AngebotStatus.AngebotVersendet, true)
        };
    }
}
