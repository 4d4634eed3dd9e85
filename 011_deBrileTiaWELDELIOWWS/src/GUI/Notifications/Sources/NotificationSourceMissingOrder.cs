/*
 * Supplies order notifications for orders that are not fully delivered. It reads the order ID, due
 * date, supplier name, job number and article details through one joined query. The due-date
 * property name and a warning offset from local settings are handed to the generic base source.
 * Rows map onto NotificationMappableObjectID for the order editor, so each notification carries
 * the ID that editor needs.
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
    class NotificationSourceMissingOrder : NotificationSourceMappableObjectID<Bestellung, BestellungErstellenBearbeiten>
    {
        public override string SourceName => AppEx.AppFindString("order");

        /// <summary>
        /// "FaelligAm" is the same order column that the query maps onto Notification.DueOn, so the
        /// due-date name and the selected field stay aligned.
        /// </summary>
        protected override string DueOnPropertyName => "FaelligAm";

        /// <summary>
        /// This getter reads the current settings on every access, so a changed
        /// OrderIsDueDaysBefore value takes effect without rebuilding the source.
        /// </summary>
        protected override int GetWarnOffsetInDays { get => LocalApplicationSettings.Current.Notification.OrderIsDueDaysBefore; }

        /// <summary>
        /// The query walks Bestellung to BestellungPosition, then inner-joins Artikel and
        /// Lieferant, so an order without positions, articles or a supplier yields no row. The
        /// outer left join to Auftrag keeps orders without a job, which leaves Kommissionsnummer
        /// empty. The filter keeps rows whose status is below LieferungErhalten and whose position
        /// Menge exceeds MengeErhalten. The query has one row per position, so an order with two
        /// open lines produces two rows, each with its own article fields.
        /// </summary>
        protected override SelectBuilder GetSelectBuilder() => new SelectBuilder()
        {
            Fields = new FieldCollection()
            {
                FromMappableObject<Bestellung, NotificationMappableObjectID<BestellungErstellenBearbeiten>>(nameof(Bestellung.ID), nameof(NotificationMappableObjectID<BestellungErstellenBearbeiten>.ID)),
                FromMappableObject<Bestellung, Notification>(nameof(Bestellung.FaelligAm), nameof(Notification.DueOn)),
                FromMappableObject<Lieferant, Notification>(nameof(Lieferant.Name), nameof(Notification.Name)),
                FromMappableObject<Auftrag, Notification>(nameof(Auftrag.AngebotAuftragNummer), nameof(Notification.Kommissionsnummer)),
                FromMappableObject<Artikel, Notification>(nameof(Artikel.Bezeichnung), nameof(Notification.ArtikelBezeichnung)),
                FromMappableObject<Artikel, Notification>(nameof(Artikel.Versorgungsnummer), nameof(Notification.ArtikelVersorgungsnummer)),
                FromMappableObject<Artikel, Notification>(nameof(Artikel.TeilKennzeichnung), nameof(Notification.ArtikelTeileKennzeichnung)),
            },
            From = new JoinBuilder()
            {
                Left = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = JoinBuilder.FromMappableRelation<Bestellung, BestellungPosition>(),
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<Artikel>(),
                        On = FieldComparer.FromMappableRelation<BestellungPosition, Artikel>()
                    },
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Lieferant>(),
                    On = FieldComparer.FromMappableRelation<Lieferant, Bestellung>()
                },
                Join = Join.Left,
                Right = TableName.FromMappableObject<Auftrag>(),
                On = FieldComparer.FromMappableRelation<Bestellung, Auftrag>()
            },
            Where = new AndWhere()
            {
                FromMappableObject<Bestellung>(nameof(Bestellung.Status), Operator.LessThan, BestellungStatus.LieferungErhalten, true),
                FieldComparer.FromNestedMappableObject<BestellungPosition, Calculation, BestellungPosition, BestellungPosition>(nameof(Calculation.Menge), Operator.GreaterThan, nameof(BestellungPosition.MengeErhalten))
            }
        };
    }
}
