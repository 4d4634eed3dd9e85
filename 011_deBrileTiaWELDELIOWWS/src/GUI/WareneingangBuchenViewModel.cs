/*
 * Lists goods-receipt positions that are still open and books received amounts for them. The outer
 * view model holds the filters for article, order, supplier and receipt type. LoadItems asks each
 * concrete Wareneingang kind, collected once by reflection, to run its own query and add Option
 * rows, and every kind wraps its base query with the shared supplier, article and order joins. A
 * booking goes through Wareneingang.SetReceivedAmount, which lets the kind write to the database
 * and then updates the Option so that MengeFrei refreshes. After a single booking the user may be
 * offered a delivery docket for order rows, and each query builder is also exposed by name through
 * GetCommandsForTesting.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Testing;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// The view model. Every filter property clears Items when it changes, LoadItems gathers rows
    /// from every receipt kind, and the commands book amounts and open dockets.
    /// </summary>
    class WareneingangBuchenViewModel : WELDELIOSearchableItemsList<WareneingangBuchenViewModel.Option, object>, ICommandTest
    {
        #region Nested classes

        /// <summary>
        /// Base of each receipt kind. A kind supplies its Type, fills a collection with Option rows
        /// in LoadItems and writes a received amount in InternalSetReceivedAmount. Callers use the
        /// public SetReceivedAmount, so a row is updated only after the kind's own writes have run.
        /// </summary>
        public abstract class Wareneingang : ICommandTest
        {
            /// <summary>
            /// The view model's LoadItems uses this to skip kinds that don't match SelectedType,
            /// and Option.Type passes it on so rows can be told apart.
            /// </summary>
            public abstract WareneingangType Type { get; }
            public abstract void LoadItems(WareneingangBuchenViewModel vm, ICollection<Option> os);
            protected abstract void InternalSetReceivedAmount(WareneingangBuchenViewModel vm, Option o, int amount, bool allowMesssages, ProgressDialog progress);
            /// <summary>
            /// Returns an empty set by default. The kinds chain their own builders onto this
            /// result, each under the name of the method that built it.
            /// </summary>
            public virtual IEnumerable<KeyValuePair<String, IQueryBuilder>> GetCommandsForTesting()
            {
                return new KeyValuePair<string, IQueryBuilder>[] { };
            }
            public virtual void InitForTesting() { }


            /// <summary>
            /// The amount is the new total received, not an increment, and it replaces
            /// MengeErhalten. If InternalSetReceivedAmount throws, the assignment below is skipped
            /// and the row keeps its old amount. Example: Menge 10 and MengeErhalten 4, booked with
            /// amount 10, end with MengeErhalten 10 and MengeFrei 0.
            /// </summary>
            public void SetReceivedAmount(WareneingangBuchenViewModel vm, Option o, int amount, bool allowMesssages, ProgressDialog progress)
            {
                InternalSetReceivedAmount(vm, o, amount, allowMesssages, progress);
                o.MengeErhalten = amount;
            }

            /// <summary>
            /// Runs the builder and adds one Option per result row. Each row is bound to this kind
            /// as its Source, so later bookings go back to the same kind. In design mode nothing is
            /// queried.
            /// </summary>
            protected void LoadAddOptions(ICollection<Option> os, SelectBuilder builder)
            {
                if (this.IsInDesignMode())
                    return;

                // A configured default limit of 0 means no limit is added. A limit already set on
                // the builder is kept as it is.
                if (builder.Limit == null && App.Config.DataBase.DefaultLimit != 0)
                    builder.Limit = new Limit(App.Config.DataBase.DefaultLimit);

                ConnectionHandler.SqlExecuteReader(builder, (reader) =>
                {
                    while (reader.Read())
                    {
                        // Map fills the Option properties whose Mappable names match the row's
                        // columns, so the aliases chosen in each Fields list decide which
                        // properties get values.
                        var option = new Option(this);
                        option.Map(reader);
                        os.Add(option);
                    }
                });
            }
        }

        /// <summary>
        /// Receipts against purchase orders. Each Option is one order position that has less
        /// received than ordered.
        /// </summary>
        public class WareneingangBestellungen : Wareneingang
        {
            public override WareneingangType Type
            {
                get
                {
                    return WareneingangType.Bestellung;
                }
            }

            public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
            {
                // The builders are made from fresh empty objects, so their SQL can be produced
                // without loading any data.
                return base.GetCommandsForTesting().Add("GetLoadItemsSelectBuilder", GetLoadItemsSelectBuilder(new WareneingangBuchenViewModel()))
                                                   .Add("GetInternalSetReceivedAmountPositionSelectBuilder", GetInternalSetReceivedAmountPositionSelectBuilder(new Option(this)))
                                                   .Add("GetInternalSetReceivedAmountSetAmountUpdateBuilder", GetInternalSetReceivedAmountSetAmountUpdateBuilder(new BestellungPosition()));
            }

            public override void LoadItems(WareneingangBuchenViewModel vm, ICollection<Option> os)
            {
                LoadAddOptions(os, GetLoadItemsSelectBuilder(vm));
            }

            protected override void InternalSetReceivedAmount(WareneingangBuchenViewModel vm, Option o, int amount, bool allowMesssages, ProgressDialog progress)
            {
                // The position is read by the row's PositionID, not by the order ID held in the
                // row's ID.
                BestellungPosition bp = ConnectionHandler.SqlExecuteMapSingle<BestellungPosition>(GetInternalSetReceivedAmountPositionSelectBuilder(o));
                bp.SetRecievedAmount(amount);
                // The order status is written only when CheckReceivedAllPositions is true: every
                // position of the order is received.
                if (bp.CheckReceivedAllPositions())
                {
                    ConnectionHandler.SqlExecuteNonQuery(GetInternalSetReceivedAmountSetAmountUpdateBuilder(bp));
                }

                // Runs in every case, whether or not the order status changed, and passes on the
                // message flag and the progress dialog.
                BestellungPositionHelper.UpdateStatusOnAngebotAuftragPosition(bp, allowMesssages, progress);
            }

            /// <summary>
            /// Selects the full position record so it can be mapped into a BestellungPosition.
            /// </summary>
            private SelectBuilder GetInternalSetReceivedAmountPositionSelectBuilder(Option o)
            {
                return new SelectBuilder()
                {
                    Fields = TableName.FromMappableObject<BestellungPosition>(),
                    From = TableName.FromMappableObject<BestellungPosition>(),
                    Where = FieldValueComparer.FromMappableObject<BestellungPosition>("ID", Operator.Equal, o.PositionID)
                };
            }

            /// <summary>
            /// Marks the whole order, found through the position's BestellungID, as
            /// LieferungErhalten.
            /// </summary>
            private UpdateBuilder GetInternalSetReceivedAmountSetAmountUpdateBuilder(BestellungPosition bp)
            {
                return new UpdateBuilder()
                {
                    TableName = TableName.FromMappableObject<Bestellung>(),
                    SetList = KeyValuePair.FromMappableObject<Bestellung>("Status", BestellungStatus.LieferungErhalten),
                    Where = FieldValueComparer.FromMappableObject<Bestellung>("ID", Operator.Equal, bp.BestellungID)
                };
            }

            /// <summary>
            /// Orders are inner-joined to their positions, so an order without positions gives no
            /// rows. The offer/order position is a left join, so AngebotAuftragPositionID stays
            /// null for positions that have none.
            /// </summary>
            private SelectBuilder GetLoadItemsSelectBuilder(WareneingangBuchenViewModel vm)
            {
                var builder = new SelectBuilder();

                // Each entry pairs a column of the source table with the Option property it is
                // read into. Menge comes from the position's nested Calculation object.
                builder.Fields = new FieldCollection()
                {
                    Field.FromMappableObject<Bestellung, Option>("ID", "ID"),
                    Field.FromMappableObject<Bestellung, Option>("Datum", "Date"),
                    Field.FromMappableObject<BestellungPosition, Option>("ID", "PositionID"),
                    Field.FromMappableObject<BestellungPosition, Option>("Position", "Position"),
                    Field.FromNestedMappableObject<BestellungPosition, Calculation, Option>("Menge", "Menge"),

                    Field.FromMappableObject<BestellungPosition, Option>("MengeErhalten", "MengeErhalten"),
                    Field.FromMappableObject<AngebotAuftragPosition, Option>("ID", "AngebotAuftragPositionID")
                    
                };

                builder.From = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = TableName.FromMappableObject<Bestellung>(),
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<BestellungPosition>(),
                        On = FieldComparer.FromMappableObject<Bestellung, BestellungPosition>("ID", Operator.Equal, "BestellungID")
                    },
                    Join = Join.Left,
                    Right = TableName.FromMappableObject<AngebotAuftragPosition>(),
                    On = FieldComparer.FromMappableObject<AngebotAuftragPosition, BestellungPosition>("ID", Operator.Equal, "AngebotAuftragPositionID")
                    
                };

                // A position drops out once it is fully received: Menge 10 with MengeErhalten 10
                // fails Menge > MengeErhalten. Orders in status ClosedAmountMismatch are left out
                // entirely.
                var where = new AndWhere();

                where.Add(FieldValueComparer.FromMappableObject<Bestellung>("Status", Operator.NotEqual, BestellungStatus.ClosedAmountMismatch));

                where.Add(FieldComparer.FromNestedMappableObject<BestellungPosition, Calculation, BestellungPosition, BestellungPosition>("Menge", Operator.GreaterThan, "MengeErhalten"));

                builder.Where = where;

                // Each Add*Join call wraps the current From, so the order of these calls sets how
                // deeply each join is nested. The article is joined through the position's
                // ArtikelID, and the supplier and order through the order's own columns.
                AddSupplierJoin<Bestellung>(vm.SelectedSupplier, builder, "LieferantID");
                AddArtikelJoin<BestellungPosition>(vm.SelectedArtikel, builder, "ArtikelID");
                AddOrderJoin<Bestellung>(vm.SelectedOrder, builder, "AuftragID");

                return builder;
            }
        }

        /// <summary>
        /// Receipts of supplied material. Each Option is one material delivery position that is not
        /// yet fully received and whose delivery is not Fertig.
        /// </summary>
        public class WareineingnagMaterialbeistellung : Wareneingang
        {
            public override WareneingangType Type
            {
                get
                {
                    return WareneingangType.Materialbereitstellung;
                }
            }

            public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
            {
                return base.GetCommandsForTesting().Add("GetLoadItemsSelectBuilder", GetLoadItemsSelectBuilder(new WareneingangBuchenViewModel()))
                                                   .Add("GetSetAngebotAuftragPositionStatusUpdateBuilder", GetSetAngebotAuftragPositionStatusUpdateBuilder(AuftragPositonStatus.Erstellt, new MaterialbeistellungPosition()))
                                                   .Add("GetSetMaterialbeistellungStatusOpenPositionsSelectBuilder", GetSetMaterialbeistellungStatusOpenPositionsSelectBuilder(new MaterialbeistellungPosition()))
                                                   .Add("GetSetMaterialbeistellungStatusSetStatusUpdateBuilder", GetSetMaterialbeistellungStatusSetStatusUpdateBuilder(new MaterialbeistellungPosition()));
            }

            public override void LoadItems(WareneingangBuchenViewModel vm, ICollection<Option> os)
            {
                LoadAddOptions(os, GetLoadItemsSelectBuilder(vm));
            }

            protected override void InternalSetReceivedAmount(WareneingangBuchenViewModel vm, Option o, int amount, bool allowMesssages, ProgressDialog progress)
            {
                // Loads the whole position by PositionID and writes it back with the new received
                // amount, so every other column is saved as it was read.
                MaterialbeistellungPosition mbp = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<MaterialbeistellungPosition>(o.PositionID);
                mbp.MengeErhalten = amount;
                ConnectionHandler.SqlExecuteNonQuery(mbp.ToUpdateBuilder(false));
                // The production status becomes AufVerarbeitungWarten only when the received amount is exactly
                // Menge. Any other amount, including more than Menge, gives
                // InMaterialbeistellung.
                var newStatus = AuftragPositonStatus.InMaterialbeistellung;

                if (mbp.MengeErhalten == mbp.Menge)
                {
                    newStatus = AuftragPositonStatus.AufVerarbeitungWarten;
                }

                // Must come after the position update above, because the sum query reads the
                // stored MengeErhalten values.
                SetMaterialbeistellungStatus(mbp);
                // Example: with Menge 8, booking amount 8 gives AufVerarbeitungWarten and booking
                // amount 5 gives InMaterialbeistellung.
                SetAngebotAuftragPositionStatus(vm, allowMesssages, newStatus, mbp, progress);
            }

            /// <summary>
            /// All three tables are inner joins here. Positions without an offer/order position or
            /// without a delivery header are therefore not listed.
            /// </summary>
            private SelectBuilder GetLoadItemsSelectBuilder(WareneingangBuchenViewModel vm)
            {
                var builder = new SelectBuilder();

                builder.Fields = new FieldCollection()
                {
                    Field.FromMappableObject<Materialbeistellung, Option>("ID", "ID"),
                    Field.FromMappableObject<Materialbeistellung, Option>("Datum", "Date"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("ID", "PositionID"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("Position", "Position"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("Menge", "Menge"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("MengeErhalten", "MengeErhalten"),
                    Field.FromMappableObject<AngebotAuftragPosition, Option>("ID", "AngebotAuftragPositionID")

                };

                builder.From = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<AngebotAuftragPosition>(),
                        On = FieldComparer.FromMappableObject<MaterialbeistellungPosition, AngebotAuftragPosition>("AngebotAuftragPositionID", Operator.Equal, "ID")

                    },
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Materialbeistellung>(),
                    On = FieldComparer.FromMappableObject<MaterialbeistellungPosition, Materialbeistellung>("MaterialbeistellungID", Operator.Equal, "ID")

                };

                // A header in status Fertig hides all of its positions. Menge > MengeErhalten
                // hides positions that are already fully received.
                builder.Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<Materialbeistellung>("Status", Operator.NotEqual, MaterialbeistellungStatus.Fertig),
                    FieldComparer.FromMappableObject<MaterialbeistellungPosition, MaterialbeistellungPosition>("Menge", Operator.GreaterThan, "MengeErhalten")
                };

                // The article is joined through the offer/order position's ArtikelID, while the
                // supplier and the order are joined through the delivery header.
                AddSupplierJoin<Materialbeistellung>(vm.SelectedSupplier, builder, "LieferantID");
                AddArtikelJoin<AngebotAuftragPosition>(vm.SelectedArtikel, builder, "ArtikelID");
                AddOrderJoin<Materialbeistellung>(vm.SelectedOrder, builder, "AuftragID");

                return builder;
            }

            /// <summary>
            /// The second condition leaves out a position that already has newStatus, so the
            /// affected row count shows whether the status actually changed.
            /// </summary>
            private UpdateBuilder GetSetAngebotAuftragPositionStatusUpdateBuilder(AuftragPositonStatus newStatus, MaterialbeistellungPosition position)
            {
                var builder = new UpdateBuilder()
                {
                    TableName = TableName.FromMappableObject<AngebotAuftragPosition>(),
                    SetList = KeyValuePair.FromMappableObject<AngebotAuftragPosition>("Produktionsstatus", newStatus)
                };

                builder.Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Operator.Equal, position.AngebotAuftragPositionID),
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("Produktionsstatus", Operator.NotEqual, newStatus)
                };

                return builder;
            }

            /// <summary>
            /// Returns one number for the delivery: total Menge minus total MengeErhalten over all
            /// its positions, with IFNULL turning a null sum into 0. Because both sums cover the
            /// whole delivery, over-delivery on one position can offset a shortage on another:
            /// Menge 5 received 7 plus Menge 4 received 2 gives 9 - 9 = 0.
            /// </summary>
            private SelectBuilder GetSetMaterialbeistellungStatusOpenPositionsSelectBuilder(MaterialbeistellungPosition position)
            {
                return new SelectBuilder()
                {
                    Fields = new MultiFunction()
                    {
                        Left = new IfNull()
                        {
                            Field = Sum.FromMappableObject<MaterialbeistellungPosition>("Menge"),
                            AltenativeValue = 0
                        },
                        Operator = MathSymbol.Subtract,
                        Right = new IfNull()
                        {
                            Field = Sum.FromMappableObject<MaterialbeistellungPosition>("MengeErhalten"),
                            AltenativeValue = 0
                        }
                    },
                    From = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                    Where = FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>("MaterialbeistellungID", Operator.Equal, position.MaterialbeistellungID)
                };
            }

            /// <summary>
            /// Sets the delivery header named by the position's MaterialbeistellungID to Fertig.
            /// </summary>
            private UpdateBuilder GetSetMaterialbeistellungStatusSetStatusUpdateBuilder(MaterialbeistellungPosition position)
            {
                return new UpdateBuilder()
                {
                    TableName = TableName.FromMappableObject<Materialbeistellung>(),
                    SetList = KeyValuePair.FromMappableObject<Materialbeistellung>("Status", MaterialbeistellungStatus.Fertig),
                    Where = FieldValueComparer.FromMappableObject<Materialbeistellung>("ID", Operator.Equal, position.MaterialbeistellungID)
                };
            }

            /// <summary>
            /// The message appears only when the update changed a row and messages are allowed.
            /// Bulk booking passes false, so it never shows this message.
            /// </summary>
            private void SetAngebotAuftragPositionStatus(WareneingangBuchenViewModel vm, bool allowMesssages, AuftragPositonStatus newStatus, MaterialbeistellungPosition position, ProgressDialog progress)
            {
                if (ConnectionHandler.SqlExecuteNonQuery(GetSetAngebotAuftragPositionStatusUpdateBuilder(newStatus, position)) > 0 && allowMesssages)
                {
                    // The new status's description is put into the localized text.
                    var msg = AppEx.CurrentAppEx.FindString("assignmentPositionUpdatedTo", newStatus.GetDescription());
                    var title = AppEx.CurrentAppEx.FindString("order");
                    MetroMessageBox.Show(msg, title, MessageBoxButton.OK, null, WindowStartupLocation.CenterOwner, true, false, null, null, null, null, null, progress);
                }
            }

            /// <summary>
            /// Example: positions with Menge 5 received 5 and Menge 4 received 3 give 9 - 8 = 1, so
            /// the delivery stays open. Receiving 4 on the second gives 0 and marks it Fertig. A
            /// negative result, from receiving more than ordered, also marks it Fertig.
            /// </summary>
            private void SetMaterialbeistellungStatus(MaterialbeistellungPosition position)
            {
                if (ConnectionHandler.SqlExecuteScalar<int>(GetSetMaterialbeistellungStatusOpenPositionsSelectBuilder(position)) <= 0)
                {
                    ConnectionHandler.SqlExecuteNonQuery(GetSetMaterialbeistellungStatusSetStatusUpdateBuilder(position));
                }
            }
        }

        /// <summary>
        /// Lists open tools from material deliveries. Tools are looked up in Werkzeug by the
        /// position's WerkzeugID; booking stores the received tool amount.
        /// </summary>
        public class WareneingangMaterialbeistellungenWerkzeuge : Wareneingang
        {
            public override WareneingangType Type
            {
                get
                {
                    return WareneingangType.Werkzeug;
                }
            }

            public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
            {
                // Only the load query is exposed for this kind.
                return base.GetCommandsForTesting().Add("GetLoadItemsSelectBuilder", GetLoadItemsSelectBuilder(new WareneingangBuchenViewModel()));
            }

            public override void LoadItems(WareneingangBuchenViewModel vm, ICollection<Option> os)
            {
                // The null check on vm comes before GetLoadItemsSelectBuilder, which reads the
                // selections from vm.
                if (vm == null && this.IsInDesignMode())
                    return;

                LoadAddOptions(os, GetLoadItemsSelectBuilder(vm));
            }

            protected override void InternalSetReceivedAmount(WareneingangBuchenViewModel vm, Option o, int amount, bool allowMesssages, ProgressDialog progress)
            {
                // As with the material, the received tool amount is set to the entered value and
                // the whole position is written back.
                MaterialbeistellungPosition mbp = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<MaterialbeistellungPosition>(o.PositionID);
                // Only the tool amount changes. Unlike material, tools touch no header status and
                // no production status.
                mbp.WerkzeugMengeErhalten = amount;
                ConnectionHandler.SqlExecuteNonQuery(mbp.ToUpdateBuilder(false));
            }

            /// <summary>
            /// The Option's Menge and MengeErhalten are filled from WerkzeugMenge and
            /// WerkzeugMengeErhalten. MengeFrei and the booking commands therefore work on tool
            /// amounts for these rows.
            /// </summary>
            private SelectBuilder GetLoadItemsSelectBuilder(WareneingangBuchenViewModel vm)
            {
                var builder = new SelectBuilder();

                builder.Fields = new FieldCollection()
                {
                    Field.FromMappableObject<Materialbeistellung, Option>("ID", "ID"),
                    Field.FromMappableObject<Materialbeistellung, Option>("Datum", "Date"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("ID", "PositionID"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("Position", "Position"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("WerkzeugMenge", "Menge"),
                    Field.FromMappableObject<MaterialbeistellungPosition, Option>("WerkzeugMengeErhalten", "MengeErhalten"),
                    Field.FromMappableObject<AngebotAuftragPosition, Option>("ID", "AngebotAuftragPositionID"),
                    Field.FromMappableObject<Werkzeug, Option>("Bezeichnung", "Bezeichnung")

                };
                // Werkzeug is inner-joined on the position's WerkzeugID, so positions without a
                // matching tool are not listed.
                var join = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = new JoinBuilder()
                        {
                            Left = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                            Join = Join.Inner,
                            Right = TableName.FromMappableObject<AngebotAuftragPosition>(),
                            On = FieldComparer.FromMappableObject<MaterialbeistellungPosition, AngebotAuftragPosition>("AngebotAuftragPositionID", Operator.Equal, "ID")
                        },
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<Materialbeistellung>(),
                        On = FieldComparer.FromMappableObject<MaterialbeistellungPosition, Materialbeistellung>("MaterialbeistellungID", Operator.Equal, "ID")
                    },
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Werkzeug>(),
                    On = FieldComparer.FromMappableObject<Werkzeug, MaterialbeistellungPosition>("ID", Operator.Equal, "WerkzeugID")
                };
                builder.From = join;

                // Positions with a NULL tool amount are left out. A NULL received tool amount means
                // nothing received yet, so such a tool is still to receive (MengeFrei counts it as 0).
                builder.Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<Materialbeistellung>("Status", Operator.NotEqual, MaterialbeistellungStatus.Fertig),
                    FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>("WerkzeugMenge", Operator.NotEqual, null),
                    new OrWhere()
                    {
                        FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>("WerkzeugMengeErhalten", Operator.Equal, null),
                        FieldComparer.FromMappableObject<MaterialbeistellungPosition, MaterialbeistellungPosition>("WerkzeugMenge", Operator.GreaterThan, "WerkzeugMengeErhalten")
                    }
                };

                // No article join is added for tools; Bezeichnung comes from Werkzeug in the field
                // list instead.
                AddSupplierJoin<Materialbeistellung>(vm.SelectedSupplier, builder, "LieferantID");
                AddOrderJoin<Materialbeistellung>(vm.SelectedOrder, builder, "AuftragID");

                return builder;
            }
        }

        /// <summary>
        /// One displayed row. Source is the receipt kind that loaded it and that handles its
        /// booking. PositionID is the position key used when booking, while ID and Date come from
        /// the order or delivery header.
        /// </summary>
        public class Option : PositionBase
        {
            public Option(Wareneingang source)
            {
                Source = source;
            }

            [Mappable("id")]
            public override long ID
            {
                get { return base.ID; }
                set { base.ID = value; }
            }

            [Mappable("date")]
            public DateTime Date { get; set; }

            [Mappable("auftragid")]
            public long? AuftragID { get; set; }

            /// <summary>
            /// Filled from the left-joined offer/order position, so it can be null on order rows.
            /// The docket command needs it to be set.
            /// </summary>
            [Mappable("angauftprositionid")]
            public long? AngebotAuftragPositionID { get; set; }

            [Mappable("posid")]
            public long PositionID { get; set; }

            [Mappable("position")]
            public override int Position
            {
                get { return base.Position; }
                set { base.Position = value; }
            }

            [Mappable("supplier")]
            public long LieferantID { get; set; }

            [Mappable("suppliername")]
            public string LieferantName { get; set; }

            [Mappable("angebauftnummer")]
            public Int64? AngebotAuftragNummer { get; set; }


            /// <summary>
            /// Kept in a backing field so the setter can also announce MengeFrei, which is derived
            /// from it.
            /// </summary>
            private int _MengeErhalten;

            [Mappable("amountreceived")]
            public int MengeErhalten
            {
                get { return _MengeErhalten; }
                set
                {
                    _MengeErhalten = value;
                    RaisePropertyChanged(nameof(MengeErhalten));
                    RaisePropertyChanged(nameof(MengeFrei));
                }
            }

            [Mappable("amount")]
            public int Menge { get; set; }

            /// <summary>
            /// Goes negative once more was received than ordered: Menge 10 with MengeErhalten 12
            /// gives -2. Only the setter of MengeErhalten raises a change for it; setting Menge
            /// does not.
            /// </summary>
            public int MengeFrei
            {
                get
                {
                    return this.Menge - this.MengeErhalten;
                }
            }

            public Wareneingang Source { get; private set; }

            /// <summary>
            /// Read from Source, so a row reports the kind that loaded it.
            /// </summary>
            public WareneingangType Type
            {
                get
                {
                    return Source.Type;
                }
            }

            [Mappable("designation")]
            public string Bezeichnung { get; set; }
        }

        #endregion

        /// <summary>
        /// Built on first use and held in a static field, so every view model instance shares the
        /// same receipt kind objects.
        /// </summary>
        private static List<Wareneingang> _Wareneingaenge;
        private static List<Wareneingang> Wareneingaenge
        {
            get
            {
                if (_Wareneingaenge == null)
                {
                    _Wareneingaenge = new List<Wareneingang>();

                    // Adds one instance of every non-abstract type in this assembly that derives
                    // from Wareneingang, in the order GetTypes returns them. A new receipt kind
                    // declared here is picked up without further registration.
                    foreach (var item in Assembly.GetExecutingAssembly().GetTypes())
                    {
                        if (typeof(Wareneingang).IsAssignableFrom(item) && !item.IsAbstract)
                        {
                            _Wareneingaenge.Add(item.CreateInstance<Wareneingang>());
                        }
                    }

                }
                return _Wareneingaenge;
            }
        }

        #region Search params


        /// <summary>
        /// Article filter; null means rows are not filtered by article.
        /// </summary>
        private Artikel _SelectedArtikel;

        public Artikel SelectedArtikel
        {
            get { return _SelectedArtikel; }
            set
            {
                _SelectedArtikel = value;
                RaisePropertyChanged(nameof(SelectedArtikel));
                // Each filter setter clears Items, so rows loaded under the old filter are
                // discarded.
                Items = null;
            }
        }

        ICommand _SelectArtikelCommand;

        public ICommand SelectArtikelCommand
        {
            get
            {
                if (_SelectArtikelCommand == null)
                {
                    // The selection changes only when the dialog returns true. Cancelling keeps
                    // the current article.
                    _SelectArtikelCommand = new RelayICommand((p) =>
                    {
                        var dlg = new ArtikelAuswahl(false, false);
                        var result = dlg.ShowDialog();
                        if (result == true)
                        {
                            this.SelectedArtikel = dlg.SelectedItem;
                        }
                    });
                }
                return _SelectArtikelCommand;
            }
        }

        ICommand _ClearSelectArtikelCommand;

        public ICommand ClearSelectArtikelCommand
        {
            get
            {
                if (_ClearSelectArtikelCommand == null)
                {
                    // Enabled only while an article is selected.
                    _ClearSelectArtikelCommand = new RelayICommand((p) =>
                    {
                        return this.SelectedArtikel != null;
                    }, (p) =>
                    {
                        this.SelectedArtikel = null;
                    });
                }
                return _ClearSelectArtikelCommand;
            }
        }

        private Auftrag _SelectedOrder;

        public Auftrag SelectedOrder
        {
            get { return _SelectedOrder; }
            set
            {
                _SelectedOrder = value;
                this.RaisePropertyChanged(nameof(SelectedOrder));
                // Clears Items like the other filters.
                Items = null;
            }
        }

        ICommand _SelectOrderCommand;

        public ICommand SelectOrderCommand
        {
            get
            {
                if (_SelectOrderCommand == null)
                {
                    // Sets the order only when the dialog returns true.
                    _SelectOrderCommand = new RelayICommand((p) =>
                    {
                        var dlg = new AuftragAuswahl();
                        var result = dlg.ShowDialog();
                        if (result == true)
                        {
                            this.SelectedOrder = dlg.SelectedItem;
                        }
                    });
                }
                return _SelectOrderCommand;
            }
        }

        ICommand _ClearSelectOrderCommand;

        public ICommand ClearSelectOrderCommand
        {
            get
            {
                if (_ClearSelectOrderCommand == null)
                {
                    // Enabled only while an order is selected.
                    _ClearSelectOrderCommand = new RelayICommand((p) =>
                    {
                        return this.SelectedOrder != null;
                    }, (p) =>
                    {
                        this.SelectedOrder = null;
                    });
                }
                return _ClearSelectOrderCommand;
            }
        }

        private Lieferant _SelectedSupplier;

        public Lieferant SelectedSupplier
        {
            get { return _SelectedSupplier; }
            set
            {
                _SelectedSupplier = value;
                RaisePropertyChanged(nameof(SelectedSupplier));
                Items = null;
            }
        }

        ICommand _SelectSupplierCommand;

        public ICommand SelectSupplierCommand
        {
            get
            {
                if (_SelectSupplierCommand == null)
                {
                    // Sets the supplier only when the dialog returns true.
                    _SelectSupplierCommand = new RelayICommand((p) =>
                    {
                        var dlg = new LieferantAuswahl();
                        var result = dlg.ShowDialog();
                        if (result == true)
                        {
                            this.SelectedSupplier = dlg.SelectedItem;
                        }
                    });
                }
                return _SelectSupplierCommand;
            }
        }

        ICommand _ClearSelectSupplierCommand;

        public ICommand ClearSelectSupplierCommand
        {
            get
            {
                if (_ClearSelectSupplierCommand == null)
                {
                    // Enabled only while a supplier is selected.
                    _ClearSelectSupplierCommand = new RelayICommand((p) =>
                    {
                        return this.SelectedSupplier != null;
                    }, (p) =>
                    {
                        this.SelectedSupplier = null;
                    });
                }
                return _ClearSelectSupplierCommand;
            }
        }

        /// <summary>
        /// A null value lets LoadItems use every kind; any other value restricts it to the kind
        /// with that Type.
        /// </summary>
        private WareneingangType? _SelectedType;

        public WareneingangType? SelectedType
        {
            get { return _SelectedType; }
            set
            {
                _SelectedType = value;
                RaisePropertyChanged(nameof(SelectedType));
                Items = null;
            }
        }

        #endregion

        #region Commands and properties

        ICommand _CreateShowWarenbegleitscheinCommand;

        /// <summary>
        /// Opens a delivery docket for an order row, creating a new one unless the user chooses to
        /// keep an existing one.
        /// </summary>
        public ICommand CreateShowWarenbegleitscheinCommand
        {
            get
            {
                if (_CreateShowWarenbegleitscheinCommand == null)
                {
                    _CreateShowWarenbegleitscheinCommand = new RelayICommand<Option>((p) =>
                    {
                        // Only order rows that have both an order and an offer/order position
                        // qualify. Material and tool rows never do.
                        if (p != null && p.Type == WareneingangType.Bestellung)
                        {
                            return p.AuftragID != null && p.AngebotAuftragPositionID != null;
                        }
                        return false;
                    }, (p) =>
                    {
                        long? newID = null;
                        // The lookup runs inside a progress dialog, and any DialogResult other
                        // than true ends the command.
                        bool? result = ProgressDialog.Show((dlg, d) =>
                        {
                            dlg.Title = AppEx.CurrentAppEx.FindString("docket");
                            newID = ConnectionHandler.SqlExecuteScalar<long?>(GetCreateShowWarenbegleitscheinSelectExistingIDSelectBuilder(p));
                        }).DialogResult;
                        if (result != true)
                        {
                            return;
                        }

                        // A new docket is created when none matches, or when the user answers
                        // anything but No to the found-docket question. Answering No keeps newID,
                        // the existing docket's ID. Example: if a docket exists for the position
                        // with Menge 10 and the row's MengeErhalten is 10, the question appears.
                        if (newID == null || MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("docketFound"), AppEx.CurrentAppEx.FindString("docket"), MessageBoxButton.YesNo) != MessageBoxResult.No)
                        {
                            result = ProgressDialog.Show((dlg, d) =>
                            {
                                dlg.Title = AppEx.CurrentAppEx.FindString("docket");
                                // The docket takes the row's current received amount and the
                                // current time.
                                Warenbegleitschein bg = new Warenbegleitschein()
                                {
                                    AngebotAuftragPositionID = p.AngebotAuftragPositionID.Value,
                                    Menge = p.MengeErhalten,
                                    Datum = DateTime.Now
                                };

                                newID = ConnectionHandler.SqlExecuteNonQuery(bg.ToInsertBuilder(false));

                            }).DialogResult;
                            if (result != true)
                            {
                                return;
                            }
                        }

                        // The window receives newID, which holds either the found ID or the value
                        // returned by the insert call.
                        AppEx.CurrentAppEx.SendCommandToWindow<WarenbegleitscheinBearbeiten>(newID);

                    });
                }
                return _CreateShowWarenbegleitscheinCommand;
            }
        }

        /// <summary>
        /// Offers a docket after a booking, only for rows the docket command accepts and only when
        /// the user answers Yes.
        /// </summary>
        void AskAndCreateDocket(Option p)
        {
            if (!CreateShowWarenbegleitscheinCommand.CanExecute(p))
            {
                return;
            }

            if (MetroMessageBox.Show(AppEx.AppFindString("receivedGoodsCreateDocketQuestion"), AppEx.AppFindString("docket"), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            this.CreateShowWarenbegleitscheinCommand.Execute(p);
        }

        SelectBuilder GetCreateShowWarenbegleitscheinSelectExistingIDSelectBuilder(Option p)
        {
            // Matches on position and amount together, so a docket for the same position with a
            // different amount is not found. It reads .Value of AngebotAuftragPositionID, which
            // the docket command's CanExecute guarantees is set.
            SelectBuilder tb = new SelectBuilder()
            {
                Fields = Field.FromMappableObject<Warenbegleitschein>("ID"),
                From = TableName.FromMappableObject<Warenbegleitschein>()
            };

            tb.Where = new AndWhere()
            {
                FieldValueComparer.FromMappableObject<Warenbegleitschein>("AngebotAuftragPositionID", Operator.Equal, p.AngebotAuftragPositionID.Value),
                FieldValueComparer.FromMappableObject<Warenbegleitschein>("Menge", Operator.Equal, p.MengeErhalten)
            };

            return tb;
        }

        ICommand _EnterRecievedAmountCommand;

        public ICommand EnterRecievedAmountCommand
        {
            get
            {
                if (_EnterRecievedAmountCommand == null)
                {
                    _EnterRecievedAmountCommand = new RelayICommand<Option>((p) =>
                    {
                        return p != null;
                    }, (p) =>
                    {
                        // A null result ends the command without booking. Otherwise the entered
                        // value is the new total received for the row.
                        var amount = EnterAmount.Enter(0, null, p.MengeFrei, false);
                        if (amount == null) return;

                        // Compares against Menge, the total ordered, not against MengeFrei. With
                        // Menge 10, an entry of 12 asks for confirmation, while an entry of 10
                        // books directly even if 4 were received before.
                        if (amount.Value > p.Menge)
                        {
                            if (MetroMessageBox.Show(
                                AppEx.CurrentAppEx.FindString("enteredAmoutBiggerThanOrderes", amount.Value, p.Menge),
                                AppEx.CurrentAppEx.FindString("amount"),
                                MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }

                        // Books with messages enabled, which also leads to the docket offer.
                        this.SetReceivedAmountWithProgress(p, (int)amount.Value, true);
                    });
                }
                return _EnterRecievedAmountCommand;
            }
        }

        private ICommand _SetAllDisplayedToReceivedAllCommand;

        public ICommand SetAllDisplayedToReceivedAllCommand
        {
            get
            {
                if (_SetAllDisplayedToReceivedAllCommand == null)
                {
                    // Books every shown row as fully received, in parallel. Each row calls its own
                    // kind with messages switched off, and the progress bar counts rows.
                    _SetAllDisplayedToReceivedAllCommand = new RelayICommand((p) =>
                    {
                        ProgressDialog.Show((dlg, d) =>
                        {
                            // Max is the number of shown rows, matching one Increment per row.
                            dlg.Max = Items.Count;
                            dlg.CanCancel = true;
                            System.Threading.Tasks.Parallel.ForEach<Option>(Items, (item, state) =>
                            {
                                // Books each shown row with its full Menge and shows no messages.
                                item.Source.SetReceivedAmount(this, item, item.Menge, false, dlg);
                                dlg.Increment();
                                if (dlg.IsCanceled)
                                {
                                    // After a cancel, Break stops rows with higher positions from
                                    // starting. Rows already running finish, and rows booked so
                                    // far stay booked.
                                    state.Break();
                                }
                            });
                        });
                    });
                }
                return _SetAllDisplayedToReceivedAllCommand;
            }
        }

        private ICommand _SetRecievedAllCommand;

        public ICommand SetRecievedAllCommand
        {
            get
            {
                if (_SetRecievedAllCommand == null)
                {
                    _SetRecievedAllCommand = new RelayICommand<Option>((p) =>
                    {
                        // Enabled while MengeFrei is not zero, which includes over-delivered rows.
                        // The row is set to its full Menge, not raised by MengeFrei.
                        return p != null && p.MengeFrei != 0;
                    }, (p) =>
                    {
                        this.SetReceivedAmountWithProgress(p, p.Menge, true);
                    });
                }
                return _SetRecievedAllCommand;
            }
        }

        private bool _WindowsIsLoaded;

        public bool WindowsIsLoaded
        {
            get { return _WindowsIsLoaded; }
            set
            {
                // Setting this in either direction clears Items, as the filters do.
                _WindowsIsLoaded = value;
                RaisePropertyChanged(nameof(WindowsIsLoaded));
                Items = null;
            }
        }


        #endregion

        /// <summary>
        /// success is set only after SetReceivedAmount returns inside the dialog action. The docket
        /// question therefore follows only a booking that ran to the end.
        /// </summary>
        private void SetReceivedAmountWithProgress(Option p, int amount, bool showMessages)
        {
            bool success = false;
            ProgressDialog.Show((dlg, d) =>
            {
                dlg.Title = AppEx.CurrentAppEx.FindString("amount");
                p.Source.SetReceivedAmount(this, p, amount, showMessages, dlg);
                success = true;
            });

            if (success)
            {
                AskAndCreateDocket(p);
            }
        }

        public IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
        {
            // Uses an Option with AngebotAuftragPositionID 0 because the builder reads .Value of
            // that property.
            return new KeyValuePair<string, IQueryBuilder>[] {

                new KeyValuePair<string, IQueryBuilder>("GetCreateShowWarenbegleitscheinSelectExistingIDSelectBuilder", GetCreateShowWarenbegleitscheinSelectExistingIDSelectBuilder(new Option(new WareneingangBestellungen()) {AngebotAuftragPositionID = 0 }))
            };
        }

        public void InitForTesting() { }

        /// <summary>
        /// Copies the loaded rows so the export works on its own list. Returns null when nothing is
        /// loaded.
        /// </summary>
        protected override List<WareneingangBuchenViewModel.Option> GetAllItemsToExport()
        {
            var items = this.Items;
            if (items != null)
                return new List<WareneingangBuchenViewModel.Option>(items);
            else
                return null;

        }
        /// <summary>
        /// Rows from all selected kinds go into one collection in the order of Wareneingaenge. Any
        /// default limit applies per kind, so totalItemsCount is the number of rows actually
        /// loaded, summed over the kinds.
        /// </summary>
        protected override ObservableCollection<WareneingangBuchenViewModel.Option> LoadItems(CancellationToken token, out long totalItemsCount)
        {
            ObservableCollection<WareneingangBuchenViewModel.Option> result = new ObservableCollection<WareneingangBuchenViewModel.Option>();
            foreach (var item in Wareneingaenge)
            {
                // A null SelectedType skips this check, so every kind loads.
                if (SelectedType != null)
                {
                    if (SelectedType.Value != item.Type)
                        continue;
                }

                item.LoadItems(this, result);
            }
            totalItemsCount = result.Count;
            return result;
        }

        /// <summary>
        /// Load errors are shown to the user in an error box with an OK button.
        /// </summary>
        protected override void OnLoadError(Exception ex)
        {
            MetroMessageBox.ShowError(ex, System.Windows.MessageBoxButton.OK, null);
        }

        /// <summary>
        /// Adds Artikel.Bezeichnung to the fields and inner-joins Artikel on T's named column, so
        /// rows without a matching article are dropped even with no filter set. When art is not
        /// null, a condition on its ID is added.
        /// </summary>
        private static void AddArtikelJoin<T>(Artikel art, SelectBuilder builder, string namoefJoinProperty) where T : MappableObject
        {
            // The current Fields become the first member of a new collection, so earlier fields
            // stay ahead of the added ones.
            builder.Fields = new FieldCollection()
            {
                builder.Fields,
                Field.FromMappableObject<Artikel, Option>("Bezeichnung", "Bezeichnung")
            };

            // The current From becomes the left side, so each call nests the joins made before it.
            builder.From = new JoinBuilder()
            {
                Left = builder.From,
                Join = Join.Inner,
                Right = TableName.FromMappableObject<Artikel>(),
                On = FieldComparer.FromMappableObject<Artikel, T>("ID", Operator.Equal, namoefJoinProperty)
            };

            if (art != null)
            {
                // A Where that isn't an AndWhere is wrapped in a new AndWhere with itself as its
                // only member, so the new condition is ANDed to it rather than replacing it.
                var where = builder.Where as AndWhere;
                if (where == null)
                {
                    where = new AndWhere(new IWhereBuilder[] { builder.Where });
                    builder.Where = where;
                }

                where.Add(FieldValueComparer.FromMappableObject<Artikel>("ID", Operator.Equal, art.ID));
            }
        }

        /// <summary>
        /// Uses a left join, so rows without an order remain, with AuftragID and
        /// AngebotAuftragNummer null. Only a selected order filters the rows.
        /// </summary>
        private static void AddOrderJoin<T>(Auftrag auft, SelectBuilder builder, string namoefJoinProperty) where T : MappableObject
        {
            builder.Fields = new FieldCollection()
            {
                builder.Fields,
                Field.FromMappableObject<Auftrag, Option>("ID", "AuftragID"),
                Field.FromMappableObject<Auftrag, Option>("AngebotAuftragNummer", "AngebotAuftragNummer")
            };

            builder.From = new JoinBuilder()
            {
                Left = builder.From,
                Join = Join.Left,
                Right = TableName.FromMappableObject<Auftrag>(),
                On = FieldComparer.FromMappableObject<Auftrag, T>("ID", Operator.Equal, namoefJoinProperty)
            };

            if (auft != null)
            {
                // Same wrapping as in AddArtikelJoin, so the order condition is ANDed to the
                // existing ones.
                var where = builder.Where as AndWhere;
                if (where == null)
                {
                    where = new AndWhere(new IWhereBuilder[] { builder.Where });
                    builder.Where = where;
                }

                where.Add(FieldValueComparer.FromMappableObject<Auftrag>("ID", Operator.Equal, auft.ID));
            }
        }

        /// <summary>
        /// Inner-joins Lieferant on T's named column and adds its ID and name, so rows without a
        /// matching supplier are dropped. A selected supplier adds a condition on its ID.
        /// </summary>
        private static void AddSupplierJoin<T>(Lieferant suppler, SelectBuilder builder, string namoefJoinProperty) where T : MappableObject
        {
            builder.Fields = new FieldCollection()
            {
                builder.Fields,
                Field.FromMappableObject<Lieferant, Option>("ID", "LieferantID"),
                Field.FromMappableObject<Lieferant, Option>("Name", "LieferantName")
            };

            builder.From = new JoinBuilder()
            {
                Left = builder.From,
                Join = Join.Inner,
                Right = TableName.FromMappableObject<Lieferant>(),
                On = FieldComparer.FromMappableObject<Lieferant, T>("ID", Operator.Equal, namoefJoinProperty)
            };

            if (suppler != null)
            {
                // Same wrapping as in the other join helpers, keeping the existing conditions.
                var where = builder.Where as AndWhere;
                if (where == null)
                {
                    where = new AndWhere(new IWhereBuilder[] { builder.Where });
                    builder.Where = where;
                }

                where.Add(FieldValueComparer.FromMappableObject<Lieferant>("ID", Operator.Equal, suppler.ID));
            }
        }
    }
}
