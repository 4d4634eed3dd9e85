/*
 * Supplies notification entries for records that are due or overdue. Each concrete source builds a
 * SQL select; the shared generic base narrows it to rows whose due date is set and falls before a
 * warning cutoff, sorts them by that date, caps the row count, and maps each row into a
 * notification linked back to its source. The static Sources list finds and instantiates every
 * concrete subclass once by reflection, so a new source only needs a non-abstract, non-generic
 * subclass that CreateInstance can construct.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Testing;
using de.BrileTia.UI;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications.Sources
{
    internal abstract class NotificationSource : NotifyBase, ICommandTest
    {
        /// <summary>
        /// Guards the lazy build of the source list, so concurrent first reads neither scan the
        /// types twice nor see a partly filled list.
        /// </summary>
        private static readonly Object sourcesLock = new Object();

        private static IEnumerable<NotificationSource> _Sources;
        public static IEnumerable<NotificationSource> Sources
        {
            get
            {
                lock (sourcesLock)
                {
                    // Built only on the first read. Later reads return the same cached instances,
                    // so each source's state, such as IsExpanded and LoadedIDs, is shared by every
                    // caller.
                    if (_Sources == null)
                    {
                        List<NotificationSource> tmp = new List<NotificationSource>();

                        AppDomain.CurrentDomain.EnumerateAllTypes((ass, type) =>
                        {
                            if (typeof(NotificationSource).IsAssignableFrom(type))
                            {
                                // Abstract types, including this base class, and generic types
                                // such as the intermediate base classes below are skipped. Only
                                // concrete sources get instantiated.
                                if (type.IsAbstract) { return true; }
                                if (type.IsGenericType) { return true; }

                                tmp.Add(type.CreateInstance<NotificationSource>());
                            }

                            return true;
                        });

                        // Assigned only after the list is complete, and wrapped read-only so
                        // callers cannot add or remove sources.
                        _Sources = tmp.AsReadOnly();
                    }

                    return _Sources;
                }
            }
        }

        private bool _IsExpanded;
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            // Raises the change notification so bound UI elements pick up the expanded state.
            set { _IsExpanded = value; RaisePropertyChanged(nameof(IsExpanded)); }
        }

        public abstract string SourceName { get; }

        public abstract IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting();

        public virtual void InitForTesting()
        {

        }

        public abstract IEnumerable<Notification> GetNotifications();
    }

    /// <summary>
    /// Shorthand that fixes the notification type to NotificationMappableObjectID of the target
    /// window, for sources that need no custom notification class.
    /// </summary>
    internal abstract class NotificationSourceMappableObjectID<TItem, TTargetWindow> : NotificationSourceMappableObjectID<TItem, NotificationMappableObjectID<TTargetWindow>, TTargetWindow> 
        where TItem : MappableObjectID 
        where TTargetWindow : Window, IWindowCommandReceiver<long>
    {

    }

    internal abstract class NotificationSourceMappableObjectID<TItem, TNotification, TTargetWindow> : NotificationSource 
        where TItem : MappableObjectID
        where TNotification : NotificationMappableObjectID<TTargetWindow>, new()
        where TTargetWindow : Window, IWindowCommandReceiver<long>
    {
        /// <summary>
        /// Collects the ID of every row mapped by GetNotifications. Nothing shown here clears it,
        /// so IDs from earlier calls stay in the set.
        /// </summary>
        protected HashSet<long> LoadedIDs { get; } = new HashSet<long>();

        protected abstract string DueOnPropertyName { get; }

        protected abstract int GetWarnOffsetInDays { get; }

        protected abstract SelectBuilder GetSelectBuilder();

        /// <summary>
        /// Returns the query exactly as the subclass builds it, without the due-date filter,
        /// ordering and limit that GetNotifications adds.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
        {
            return new KeyValuePair<string, IQueryBuilder>[]{
                new KeyValuePair<string, IQueryBuilder>(nameof(GetSelectBuilder), GetSelectBuilder()),
            };
        }

        public override IEnumerable<Notification> GetNotifications()
        {
            // A fresh builder is fetched on each call because the following steps modify it in
            // place. The filter is added first, then the sort, then the limit, and only afterwards
            // is the query executed.
            var sb = GetSelectBuilder();

            AddDueOnFilter(sb);
            AddOrderBy(sb);
            AddLimit(sb);

            // Each result row is mapped into a TNotification. The callback links it to this source
            // and records its ID before the list is returned.
            return ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMap<List<TNotification>, TNotification>(sb, item =>
            {
                item.Source = this;
                LoadedIDs.Add(item.ID);

                return true;
            });
        }

        protected virtual void AddDueOnFilter(SelectBuilder sb)
        {
            // The due-date conditions are combined with AND with the subclass's own Where, so
            // conditions such as the bill status still apply.
            AndWhere andWhere = sb.GetWhereAsAnd();

            andWhere.Add(IsNull.FromMappableObject<TItem>(DueOnPropertyName, true, true));

            DateTime nowD = DateTime.Now;
            // Truncates the current time to midnight and adds one day, which gives the start of
            // tomorrow.
            DateTime startOfTomorowD = new DateTime(nowD.Year, nowD.Month, nowD.Day).AddDays(1);
            DateTime endOfTodayD = startOfTomorowD.AddTicks(-1);
            // With offset 3 on the 10th the cutoff is the 13th at 23:59:59.9999999: items due
            // within the next 3 days, or overdue, are listed.
            DateTime withOffsetD = endOfTodayD.AddDays(GetWarnOffsetInDays);

            andWhere.Add(FieldValueComparer.FromMappableObject<TItem>(DueOnPropertyName, Operator.SmallerThanOrEqual, withOffsetD));
        
            // Optional lower bound on the due date. When it is null, overdue items of any age stay
            // in the result.
            if(LocalApplicationSettings.Current.Notification.IgnoreOlderthan != null)
            {
                andWhere.Add(FieldValueComparer.FromMappableObject<TItem>(DueOnPropertyName, Operator.GreaterThanOrEqual, LocalApplicationSettings.Current.Notification.IgnoreOlderthan));
            }
        }

        protected virtual void AddLimit(SelectBuilder sb)
        {
            // The limit applies to each source separately, so every category can load up to this
            // many rows.
            sb.Limit = new Limit(LocalApplicationSettings.Current.Notification.LoadingLimitPerCategory);
        }

        protected virtual void AddOrderBy(SelectBuilder sb)
        {
            // Ascending order puts the most overdue items first, so when the limit cuts rows it
            // drops the ones due latest.
            sb.OrderBy = OrderBy.FromMappableObject<TItem>(DueOnPropertyName, SortDirection.Ascending);
        }
    }

    internal class NotificationSourceOverdueBills : NotificationSourceMappableObjectID<Rechnung, RechnungBearbeiten>
    {
        public override string SourceName => AppEx.AppFindString("bill");

        protected override string DueOnPropertyName => nameof(Rechnung.FaelligAm);

        /// <summary>
        /// Bills use the offer-related day setting as their warning offset.
        /// </summary>
        protected override int GetWarnOffsetInDays => LocalApplicationSettings.Current.Notification.OfferIsDueDaysBefore;

        protected override SelectBuilder GetSelectBuilder()
        {
            // The bill ID is mapped twice, to the notification ID and to Identification. The
            // customer is joined through the bill's own relation to the customer, and only bills
            // whose status is AufZahlungWarten are selected.
            SelectBuilder sb = new SelectBuilder()
            {
                Fields = new FieldCollection()
                {
                    Field.FromMappableObject<Rechnung, NotificationMappableObjectID<AngebotErstellenBearbeiten>>(nameof(Rechnung.ID), nameof(NotificationMappableObjectID<AngebotErstellenBearbeiten>.ID)),
                    Field.FromMappableObject<Rechnung, Notification>(nameof(Rechnung.ID), "Identification"),

                    Field.FromMappableObject<Rechnung, Notification>(nameof(Rechnung.FaelligAm), nameof(Notification.DueOn)),
                    Field.FromMappableObject<Auftrag, Notification>(nameof(Auftrag.AngebotAuftragNummer), nameof(Notification.Kommissionsnummer)),
                    Field.FromMappableObject<Kunde, Notification>(nameof(Kunde.Name), nameof(Notification.Name)),
                },
                From = new JoinBuilder()
                {
                    Left = JoinBuilder.FromMappableRelation<Rechnung, Auftrag>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Kunde>(),
                    On = FieldComparer.FromMappableRelation<Rechnung, Kunde>(),
                },
                Where = FieldValueComparer.FromMappableObject<Rechnung>(nameof(Rechnung.Status), Operator.Equal, RechnungStatus.AufZahlungWarten),
            };

            return sb;
        }
    }

    /// <summary>
    /// Orders not closed, with accepted positions not yet at the status Versendet.
    /// </summary>
    internal class NotificationSourceOverdueAssignments : NotificationSourceMappableObjectID<Auftrag, AuftragErstellenBearbeiten>
    {
        public override string SourceName => AppEx.AppFindString("assignment");

        protected override string DueOnPropertyName => nameof(Auftrag.FaelligAm);

        /// <summary>
        /// The warning window for orders comes from the assignment day setting.
        /// </summary>
        protected override int GetWarnOffsetInDays => LocalApplicationSettings.Current.Notification.AssignmentIsDueDaysBefore;

        protected override SelectBuilder GetSelectBuilder()
        {
            // Orders are inner-joined with their positions and the positions' articles, so an
            // order yields one notification per matching position. Those rows all count toward the
            // per-category limit.
            SelectBuilder sb = new SelectBuilder()
            {
                Fields = new FieldCollection()
                {
                    Field.FromMappableObject<Auftrag, NotificationMappableObjectID<AngebotErstellenBearbeiten>>(nameof(Angebot.ID), nameof(NotificationMappableObjectID<AngebotErstellenBearbeiten>.ID)),

                    Field.FromMappableObject<Auftrag, Notification>(nameof(Auftrag.FaelligAm), nameof(Notification.DueOn)),
                    Field.FromMappableObject<Auftrag, Notification>(nameof(Auftrag.AngebotAuftragNummer), nameof(Notification.Kommissionsnummer)),
                    Field.FromMappableObject<Kunde, Notification>(nameof(Kunde.Name), nameof(Notification.Name)),

                    Field.FromMappableObject<Artikel, Notification>(nameof(Artikel.Bezeichnung), nameof(Notification.ArtikelBezeichnung)),
                    Field.FromMappableObject<Artikel, Notification>(nameof(Artikel.Versorgungsnummer), nameof(Notification.ArtikelVersorgungsnummer)),
                    Field.FromMappableObject<Artikel, Notification>(nameof(Artikel.TeilKennzeichnung), nameof(Notification.ArtikelTeileKennzeichnung)),
                },
                From = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = JoinBuilder.FromMappableRelation<Auftrag, AngebotAuftragPosition>(),
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<Artikel>(),
                        On = FieldComparer.FromMappableRelation<AngebotAuftragPosition, Artikel>(),
                    },
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Kunde>(),
                    On = FieldComparer.FromMappableRelation<Auftrag, Kunde>(),
                },
                Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<Auftrag>(nameof(Auftrag.Status), Operator.NotEqual, AuftragStatus.Geschlossen),
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Produktionsstatus), Operator.LessThan, AuftragPositonStatus.Versendet),
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragErhalten), Operator.Is, true),
                }
            };
            
            return sb;
        }
    }
}
