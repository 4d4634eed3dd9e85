/*
 * Backs a stock-balancing screen. The user builds a list of articles with target stock levels, and
 * the differences are then booked in one database transaction. AddCommand, RemoveCommand and
 * SetAllCommand edit the shared Items collection. ExecuteCommand reads that collection to write an
 * order, a supplier order and a delivery note, and afterwards updates each item's goods-in or
 * goods-out totals in memory. Positive differences become delivery note positions and negative
 * ones supplier order positions. Each is tied to an order position that carries the absolute
 * quantity. The collection and every command are created lazily and cached in their backing
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen;
using de.BrileTia.WELDELIO.WWS.Helper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using de.BrileTia.Metro.Dialogs;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services
{
    internal class StockBalancingViewModel : NotifyBase
    {
        private RelayICommand _AddCommand;
        private RelayICommand _ExecuteCommand;
        private ObservableCollection<StockBalancingListItem> _Items;
        private RelayICommand<StockBalancingListItem> _RemoveCommand;
        /// <summary>
        /// Takes int? so the command can be bound with a fixed amount, or with none, in which case
        /// the user is asked for one.
        /// </summary>
        private RelayICommand<int?> _SetAllCommand;

        /// <summary>
        /// Raised after SetAllCommand has set every target. It carries the value applied, including
        /// one the user typed in.
        /// </summary>
        public event EventHandler<int> SetAllExecuted;

        #region Properties

        public ICommand AddCommand
        {
            get
            {
                if (_AddCommand == null)
                {
                    _AddCommand = new RelayICommand(p =>
                    {
                        // The IDs of the articles already in the list are passed to the selection
                        // dialog. Nothing is added unless the dialog returns true.
                        var vm = new LagerbestandAuswahl(Items.Select(i => i.ID));
                        if (vm.ShowDialog() == true)
                            foreach (var li in vm.SelectedItems)
                            {
                                // Each selection is cloned into a list item. Target starts at
                                // AktuellerBestand, so a new row begins with its target equal to
                                // the current stock.
                                var wli = li.Clone<StockBalancingListItem>();
                                wli.Target = wli.AktuellerBestand;
                                Items.Add(wli);
                            }
                    });
                }
                return _AddCommand;
            }
        }

        public ICommand ExecuteCommand
        {
            get
            {
                if (_ExecuteCommand == null)
                {
                    // Can execute only while the list holds at least one item.
                    _ExecuteCommand = new RelayICommand(p => Items.Count > 0, p =>
                    {
                        ProgressDialog.Show((dlg, d) =>
                        {
                            dlg.Title = AppEx.CurrentAppEx.FindString("working");
                            // All inserts share one transaction. The order is created first
                            // because the supplier order and the delivery note both store its ID.
                            ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlUseTransaction(transaction =>
                            {
                                var kunde = transaction.GetStaticCustomer();
                                var lieferant = transaction.GetStaticSupplier();
                                var auf = CreateBalancessignment(kunde, transaction);
                                var bst = CreateBalanceOrder(auf, lieferant, transaction);
                                var ls = CreateBalanceDeliveryNote(auf, transaction);
                                // Max counts every item, but only items with a non-zero difference
                                // advance the dialog below.
                                dlg.Max = Items.Count;
                                foreach (var item in Items)
                                    if (item.ZielBestandDifferenz != 0)
                                    {
                                        dlg.Increment();
                                        // The booked quantity is always positive; the sign of
                                        // ZielBestandDifferenz only chooses which document gets a
                                        // position. For example, -3 gives Menge 3 on the order
                                        // position plus a supplier order position.
                                        var diff = Math.Abs(item.ZielBestandDifferenz);
                                        // Position takes the dialog value that was just
                                        // incremented, so positions follow the order in which
                                        // non-zero items are processed.
                                        var ap = new AngebotAuftragPosition
                                        {
                                            AuftragID = auf.ID,
                                            ArtikelID = item.ID,
                                            Position = (int) dlg.Value,
                                            AuftragErhalten = true,
                                            Produktionsstatus = AuftragPositonStatus.AufVerarbeitungWarten,
                                            Kalkulation =
                                            {
                                                Menge = diff
                                            }
                                        };
                                        // The calculation is inserted first, and its returned
                                        // value is stored as KalkulationID before the position row
                                        // is written. ap.ID likewise keeps what the second insert
                                        // returns, so the document positions can reference it.
                                        ap.KalkulationID = transaction.ExecuteNonQuery(ap.Kalkulation.ToInsertBuilder());
                                        ap.ID = transaction.ExecuteNonQuery(ap.ToInsertBuilder());
                                        // Example: a difference of 5 adds a delivery note position
                                        // with Menge 5 under the same Position number as its order
                                        // position.
                                        if (item.ZielBestandDifferenz > 0)
                                        {
                                            var lp = new LieferscheinPosition
                                            {
                                                LieferscheinID = ls.ID,
                                                AngebotAuftragPositionID = ap.ID,
                                                Menge = item.ZielBestandDifferenz,
                                                Position = ap.Position,
                                                Typ = LieferscheinPositionTyp.Total
                                            };
                                            transaction.ExecuteNonQuery(lp.ToInsertBuilder());
                                        }
                                        else if (item.ZielBestandDifferenz < 0)
                                        {
                                            // For a negative difference the quantity is recorded
                                            // as already received, and the order's date is used as
                                            // the delivery date.
                                            var bp = new BestellungPosition
                                            {
                                                BestellungID = bst.ID,
                                                AngebotAuftragPositionID = ap.ID,
                                                ArtikelID = item.ID,
                                                Position = ap.Position,
                                                MengeErhalten = diff,
                                                Lieferdatum = auf.Datum,
                                                Kalkulation =
                                                {
                                                    Menge = diff
                                                }
                                            };
                                            transaction.ExecuteNonQuery(bp.ToInsertBuilder());
                                        }
                                    }
                            });
                            // After SqlUseTransaction returns, the in-memory totals are adjusted
                            // to match the booking. A difference of 5 adds 5 to Warenausgang, one
                            // of -3 adds 3 to Wareneingang, and zero changes nothing.
                            foreach (var item in Items)
                                if (item.ZielBestandDifferenz > 0)
                                    item.Warenausgang += item.ZielBestandDifferenz;
                                else if (item.ZielBestandDifferenz < 0)
                                    item.Wareneingang -= item.ZielBestandDifferenz;
                        }, true);
                    });
                }
                return _ExecuteCommand;
            }
        }

        public ObservableCollection<StockBalancingListItem> Items
        {
            get
            {
                // Created on first access, so bindings and commands always see a collection.
                if (_Items == null)
                    _Items = new ObservableCollection<StockBalancingListItem>();
                return _Items;
            }
            set
            {
                _Items = value;
                // Replacing the collection raises PropertyChanged so bound lists pick up the new
                // instance; the lazy getter never raises it.
                RaisePropertyChanged(() => Items);
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (_RemoveCommand == null)
                    _RemoveCommand = new RelayICommand<StockBalancingListItem>(p => p != null, p =>
                    {
                        Items.Remove(p);
                    });
                return _RemoveCommand;
            }
        }

        public ICommand SetAllCommand
        {
            get
            {
                if (_SetAllCommand == null)
                    _SetAllCommand = new RelayICommand<int?>(p =>
                    {
                        // Without a parameter the user is asked for an amount. If no value comes
                        // back, the command ends without touching any target.
                        if (!p.HasValue)
                        {
                            var r = EnterAmount.Enter(null, null, 0, false);
                            if (!r.HasValue)
                                return;
                            p = (int) r.Value;
                        }
                        // Example: a parameter of 10 sets every Target to 10 and then raises
                        // SetAllExecuted with 10.
                        foreach (var item in Items)
                            item.Target = p.Value;
                        SetAllExecuted?.Invoke(this, p.Value);
                    });
                return _SetAllCommand;
            }
        }

        #endregion Properties

        /// <summary>
        /// Written with status Gesendet and the order's date and customer, so the surplus counts
        /// as already shipped.
        /// </summary>
        private static Lieferschein CreateBalanceDeliveryNote(Auftrag auf, ICommandExecutor transaction)
        {
            var ls = new Lieferschein
            {
                AuftragID = auf.ID,
                Datum = auf.Datum,
                Status = LieferscheinStatus.Gesendet,
                KundeID = auf.KundeID
            };
            // Create info is set before the insert so it is written with the row. The returned
            // insert value becomes the ID that delivery note positions refer to.
            ls.SetCreateInfo();
            ls.ID = transaction.ExecuteNonQuery(ls.ToInsertBuilder());
            return ls;
        }

        /// <summary>
        /// Written with status Gesendet against the fixed supplier, so shortfalls count as already
        /// ordered.
        /// </summary>
        private static Bestellung CreateBalanceOrder(Auftrag auf, Lieferant lief, ICommandExecutor transaction)
        {
            var bst = new Bestellung
            {
                AuftragID = auf.ID,
                Datum = auf.Datum,
                LieferantID = lief.ID,
                Status = BestellungStatus.Gesendet
            };
            // As with the delivery note, create info comes before the insert, and the returned
            // value becomes the ID used by supplier order positions.
            bst.SetCreateInfo();
            bst.ID = transaction.ExecuteNonQuery(bst.ToInsertBuilder());
            return bst;
        }

        /// <summary>
        /// Creates the order that ties the balancing documents together. It belongs to the fixed
        /// customer, is dated now, is marked "Balance" in its request and external numbers, and
        /// carries a timestamped free text.
        /// </summary>
        private static Auftrag CreateBalancessignment(Kunde kunde, ICommandExecutor transaction)
        {
            var auf = new Auftrag
            {
                KundeID = kunde.ID,
                Datum = DateTime.Now,
                Status = AuftragStatus.Erstellt,
                AnfrageNummer = "Balance",
                ExterneAuftragsnummer = "Balance",
                Freitext = $"Stock Balance {DateTime.Now}"
            };
            auf.SetCreateInfo();
            // The returned insert value becomes the ID stored by the supplier order, the delivery
            // note and every order position.
            auf.ID = transaction.ExecuteNonQuery(auf.ToInsertBuilder());
            return auf;
        }
    }
}
