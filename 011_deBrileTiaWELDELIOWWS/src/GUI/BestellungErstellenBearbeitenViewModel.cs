/*
 * Backs the order editor's actions: building an incoming invoice from the net totals of the
 * order's positions, opening invoices or the linked assignment, switching supplier and address,
 * setting a position's confirmation date, and re-syncing positions from the linked Auftrag. Each
 * Execute method has a CanExecute partner; the command properties in the other part of this class
 * pair them up. The methods share Item (the loaded order) and Positionen (its position list).
 * Database work runs inside ProgressDialog.Show callbacks, and any change to the visible position
 * list goes through the callback's d.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using Objects;
    using Permissions;
    using UI;
    using UI.Dialogs;
    using Printing.Controls;
    using Printing.PrintObjects;
    using Data.SQL.Builder;
    using Metro.Dialogs;
    using MahApps.Metro.Controls;
    using System.Windows;
    using MySqlConnector;
    using Data;
    using Core;
    using System.Data.Common;
    using Core.Mapper;

    internal partial class BestellungErstellenBearbeitenViewModel
    {
        private void ExecuteCreateIncomingInvoice(object obj)
        {
            // Declared outside the callback so the ID assigned inside it can be passed to the
            // invoice window afterwards; it stays null if the callback never assigns it.
            long? newID = null;

            ProgressDialog.Show((dlg, d) =>
            {
                dlg.Title = AppEx.AppFindString("createIncomingInvoice");
                var eingangsRechnung = new EingangsRechnung()
                {
                    BestellungID = Item.ID,
                    LieferantID = Item.LieferantID,
                    Date = DateTime.Now,
                };

                // A position without a calculated net total adds 0, so totals of 100, null and
                // 50.5 give a Price of 150.5.
                foreach (var position in this.Positionen.Items)
                {
                    eingangsRechnung.Price += position.Kalkulation.FinalPriceTotalNetto ?? 0;
                }

                eingangsRechnung.SetCreateInfo();

                // The value returned by the insert is used as the new invoice's ID, as the insert
                // in ExecuteRefreshOrder also does.
                newID = ConnectionHandler.SqlExecuteNonQuery(eingangsRechnung.ToInsertBuilder());
            });

            AppEx.CurrentAppEx.SendCommandToWindow<EingangsRechnungBearbeiten>(newID);
        }

        /// <summary>
        /// Disabled while positions are still loading, because the invoice price is summed from
        /// Positionen.Items.
        /// </summary>
        private bool CanExecuteCreateIncomingInvoice(object obj) => Item != null && this.Positionen != null && !this.Positionen.IsLoading;

        private void ExecuteShowIncomingInvoices(object obj)
        {
            EingangsRechnungAuswahl ea = new EingangsRechnungAuswahl(Item);
            if (ea.ShowDialog().GetValueOrDefault())
                AppEx.CurrentAppEx.SendCommandToWindow<EingangsRechnungBearbeiten, EingangsRechnungBase>(ea.SelectedItem);
        }

        private bool CanExecuteShowIncomingInvoices(object obj) => Item != null;

        /// <summary>
        /// AuftragID.Value is read without a check; CanExecuteOpenAssignment only enables this when
        /// AuftragID has a value.
        /// </summary>
        private void ExecuteOpenAssignment(object obj) => AppEx.CurrentAppEx.SendCommandToWindow<AuftragErstellenBearbeiten, long>(Item.AuftragID.Value);

        private bool CanExecuteOpenAssignment(object obj) => Item != null && Item.AuftragID.HasValue;

        private void ExecuteChangeSupplier(object obj)
        {
            var auswahl = new LieferantAuswahl();

            if (!auswahl.ShowDialog().GetValueOrDefault())
                return;

            // Supplier ID and name change before the address question, so answering No keeps the
            // new supplier with the previous address.
            this.Item.LieferantID = auswahl.SelectedItem.ID;
            this.Item.LieferantName = auswahl.SelectedItem.Name;

            MessageBoxResult result = MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("takeAddressQuestion"), AppEx.CurrentAppEx.FindString("take"), MessageBoxButton.YesNo);

            if (result != MessageBoxResult.Yes)
                return;

            PersonenAdressAuswahl<Lieferant>.SelectAndSet(auswahl.SelectedItem.ID, this.Item);
        }

        private bool CanExecuteChangeSupplier(object obj) => Item != null;

        private void ChangeOrderConfirmationDate(BestellungPosition pos)
        {
            // The picker starts on today only when the position has no confirmation date yet; an
            // existing date opens it with nothing preselected.
            DateTime? date = DatePickerDialog.Show(AppEx.CurrentAppEx.FindString("offerConfirmation"), out bool confirmed, selectedDate: pos.DatumAuftragsbestaetigung.HasValue ? (DateTime?)null : DateTime.Now);
            // Only a cancel leaves the line alone; OK without a date still clears it.
            if (!confirmed)
                return;

            ProgressDialog.Show((dlg, d) =>
            {
                dlg.Title = AppEx.CurrentAppEx.FindString("offerConfirmation");
                // The database row is updated before the in-memory value, so the position keeps
                // its old date if the update throws.
                ConnectionHandler.SqlExecuteNonQuery(GetChangeOrderConfirmationDateUpdateBuilder(pos, date));
                pos.DatumAuftragsbestaetigung = date;
            });
        }

        /// <summary>
        /// Updates only the confirmation-date column of the one position row whose ID matches
        /// pos.ID; a null date is written as the new value.
        /// </summary>
        private UpdateBuilder GetChangeOrderConfirmationDateUpdateBuilder(BestellungPosition pos, DateTime? date)
        {
            return new UpdateBuilder()
            {
                SetList = KeyValuePair.FromMappableObject<BestellungPosition>(nameof(BestellungPosition.DatumAuftragsbestaetigung), date),
                TableName = TableName.FromMappableObject<BestellungPosition>(),
                Where = FieldValueComparer.FromMappableObject<BestellungPosition>(nameof(BestellungPosition.ID), Operator.Equal, pos.ID)
            };
        }

        private void ExecuteRefreshOrder(object obj)
        {
            var res = MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("overrideItemsQuestion"), AppEx.CurrentAppEx.FindString("update"), MessageBoxButton.YesNo);
            if (res != MessageBoxResult.Yes)
                return;

            ProgressDialog.Show((dlg, d) =>
            {
                dlg.Title = AppEx.CurrentAppEx.FindString("update");

                // Reloads the supplier's current name and default address into the order header;
                // if the supplier row is not found, the header stays as it is.
                var lf = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Lieferant>(Item.LieferantID);

                if (lf != null)
                {
                    Item.LieferantName = lf.Name;
                    var adr = PersonenenAdresseHelper.GetStandartAdresse<Lieferant>(lf.ID);
                    adr?.CopyAdresseTo(Item);
                }

                // All matching Auftrag positions are read into memory first so dlg.Max can be set
                // to their count before processing starts.
                var auftragPositionen = new List<AngebotAuftragPosition>();


                ConnectionHandler.SqlExecuteReader(GetRefreshOrderSelectBuilder(), (reader) =>
                {
                    while (reader.Read())
                    {
                        var auftragAngebotPosition = new AngebotAuftragPosition();
                        auftragAngebotPosition.Map(reader);
                        auftragPositionen.Add(auftragAngebotPosition);
                    }
                });

                dlg.Max = auftragPositionen.Count;
                foreach (var auftragPosition in auftragPositionen)
                {
                    dlg.Increment();

                    // Positions are matched by AngebotAuftragPositionID: a match is updated, a
                    // missing one is inserted, and order positions with no matching Auftrag
                    // position are neither changed nor removed.
                    var position = Positionen.Items.FindItem(i => i.AngebotAuftragPositionID == auftragPosition.ID);
                    var setPositionValues = false;

                    if (position == null)
                    {
                        position = new BestellungPosition()
                        {
                            AngebotAuftragPositionID = auftragPosition.ID,
                            BestellungID = Item.ID,
                            ArtikelID = auftragPosition.ArtikelID,
                            ArtikelBezeichnung = auftragPosition.ArtikelBezeichnung,
                            GuetePruefung = auftragPosition.GuetePruefung,
                        };
                        setPositionValues = true;
                    }

                    // Runs for both new and existing positions, so a new one gets every copied
                    // value before its insert.
                    position.SetValuesFromAuftragPosition(auftragPosition, null);

                    if (setPositionValues)
                    {
                        // The insert's returned ID is stored on the position before it is added to
                        // the list.
                        var lastID = ConnectionHandler.SqlExecuteNonQuery(position.ToInsertBuilder());
                        position.SetIdentifyingValue(lastID);
                        d.Invoke(() => { Positionen.Items.Add(position); });
                    }
                    else
                        ConnectionHandler.SqlExecuteNonQuery(position.ToUpdateBuilder());
                }
            });
        }

        /// <summary>
        /// Needs a saved order with a linked Auftrag, since the new positions reference Item.ID and
        /// the query uses AuftragID.Value.
        /// </summary>
        private bool CanExecuteRefreshOrder(object obj) => Item != null && IsItemInsertedIntoDatabase && Item.AuftragID.HasValue;

        private SelectBuilder GetRefreshOrderSelectBuilder()
        {
            // Narrows the Auftrag's positions to those whose Lieferant equals the order's
            // supplier; for an Auftrag with lines for suppliers 3 and 7, an order for supplier 7
            // picks up only the supplier-7 lines.
            var select = AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.AuftragID), Item.AuftragID.Value);
            select.Where = new AndWhere()
            {
                select.Where,
                FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Lieferant), Operator.Equal, Item.LieferantID)
            };

            return select;
        }
    }
}
