/*
 * A base list of order positions that can still be picked up, with the quantity each one has left.
 * The base query joins each position of the given order to its supplier and article and leaves out
 * the IDs passed in as Existing. Calculation columns are joined on through KalkulationID, and
 * subclasses supply extra fields. Search text and the selected status narrow the query further.
 * Rows with no free quantity are dropped as they are added, and each kept row takes its full free
 * quantity by default.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    abstract class AuftragPositionMengeUsedListViewModel : ListViewModelBase<AuftragPositionMengeUsed, long>
    {
        /// <summary>
        /// existing holds the IDs of order positions the caller already uses; they are excluded in
        /// GetBaseSelectCommand.
        /// </summary>
        public AuftragPositionMengeUsedListViewModel(long auftragID, IEnumerable<long> existing)
        {
            AuftragID = auftragID;
            Existing = existing;
        }

        public long AuftragID { get; private set; }

        public IEnumerable<long> Existing { get; }

        private AuftragPositonStatus? _SelectedStatus;

        /// <summary>
        /// Changing the status sets Items to null, so rows loaded under the old filter are not
        /// kept.
        /// </summary>
        public AuftragPositonStatus? SelectedStatus
        {
            get => _SelectedStatus;
            set
            {
                _SelectedStatus = value;
                RaisePropertyChanged(nameof(SelectedStatus));
                Items = null;
            }
        }

        protected abstract FieldCollection GetAdditonalFields();

        /// <summary>
        /// Search text matches the article name or the supplier name, and both conditions are ORed
        /// together. A status, when set, must also match the position's Produktionsstatus. With
        /// neither set, the AND group stays empty.
        /// </summary>
        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            AndWhere where = new AndWhere();
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                where.Add(new OrWhere()
                {
                    LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Artikel>("Bezeichnung", SearchText, true),
                    LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Lieferant>("Name", SearchText, true)
                });
            }

            if (SelectedStatus.HasValue)
            {
                where.Add(FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(
                    "Produktionsstatus", Operator.Equal, SelectedStatus, true));
            }

            return where;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var mengeused = new FieldCollection()
            {
                TableName.FromMappableObject<AngebotAuftragPosition>(),
                Field.FromMappableObject<Artikel>("Bezeichnung", MappableObject.GetFieldByPropertyName<AngebotAuftragPosition>("ArtikelBezeichnung", false), true),
                Field.FromMappableObject<Lieferant>("Name", MappableObject.GetFieldByPropertyName<AngebotAuftragPosition>("LieferantName", false), true)
            };
            // A subclass may return null or a collection with null entries. Null entries are
            // filtered out, and a null result adds an empty collection, so the base fields stay
            // unchanged.
            mengeused.AddRange(GetAdditonalFields()?.FindItems(i => i != null) ?? new FieldCollection());

            SelectBuilder select = new SelectBuilder
            {
                Fields = mengeused,
                From = new JoinBuilder
                {
                    Left = new JoinBuilder
                    {
                        Left = TableName.FromMappableObject<AngebotAuftragPosition>(),
                        Join = Join.Left,
                        Right = TableName.FromMappableObject<Lieferant>(),
                        On = FieldComparer.FromMappableObject<AngebotAuftragPosition, Lieferant>("Lieferant", Operator.Equal, "ID")
                    },
                    Join = Join.Left,
                    Right = TableName.FromMappableObject<Artikel>(),
                    On = FieldComparer.FromMappableObject<AngebotAuftragPosition, Artikel>("ArtikelID", Operator.Equal, "ID")
                },
                // With no positions yet the IN list is FALSE, which NOT turns into TRUE, so every
                // position of the order is offered; after that those not yet taken.
                Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("AuftragID", Operator.Equal, AuftragID, true),
                    InBuilder<long>.CreateFromMappableObject<AngebotAuftragPosition>("ID", Existing, true, InBuilderNoItemsBehavior.NoRowsReturned, true)
                }
            };
            // The calculation columns and join are added after the base SELECT is built, keyed on
            // the position's KalkulationID.
            select.AddKalkulationSelectAndJoin<AuftragPositionMengeUsed>("KalkulationID");
            return select;
        }

        /// <summary>
        /// The base check runs first, and its rejection wins. Then positions with nothing left are
        /// skipped. Example: MengeFree 0 or -2 is rejected, while MengeFree 3 is kept with
        /// TakeFromMenge 3.
        /// </summary>
        protected override bool ItemPreAdd(AuftragPositionMengeUsed item)
        {
            if (!base.ItemPreAdd(item))
                return false;
            if (item.MengeFree <= 0)
                return false;
            item.TakeFromMenge = item.MengeFree;
            return true;
        }
    }
}
