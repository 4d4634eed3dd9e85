/*
 * Edits the list of positions that belong to one parent record of type T, and adds commands for
 * supplier inquiries on those positions. Positions are loaded by filtering the column named by
 * ParentIdPropertyName on ParentItem.ID, so ParentItem must be set through the constructor, or by
 * InitForTesting, before loading. Choosing or entering a supplier inquiry works on a clone of the
 * position, and TakeSupplierInquirieToAngebotPosition saves that clone and then copies its values
 * back onto the list entry. Copying suppliers creates a new inquiry for each selected pair of
 * position and supplier that has none yet, all inside one transaction that is rolled back on
 * cancel.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal abstract class AngebotAuftragPositionListEditViewModel<T> : ArtikelPositionKalkulationListEditViewModel<AngebotAuftragPosition>
        where T : MappableObjectID, new()
    {
        private RelayICommand<AngebotAuftragPosition> _ChooseSupplierOfferCommand;
        /// <summary>
        /// Enabled when either a command parameter or a selection exists; the parameter takes
        /// precedence over SelectedItem here and in the execute body.
        /// </summary>
        public ICommand ChooseSupplierOfferCommand => _ChooseSupplierOfferCommand ?? (_ChooseSupplierOfferCommand = new RelayICommand<AngebotAuftragPosition>((p) => SelectedItem != null || p != null, (p) =>
        {
            // Dialogs work on a clone, while the real list entry is passed separately as the
            // target that is refreshed after a successful save.
            var angebotPosition = (AngebotAuftragPosition)(p ?? SelectedItem).Clone();

            var selection = new LieferantenAnfrageAuswahl(angebotPosition);
            if (selection.ShowDialog() != true)
                return;

            TakeSupplierInquirieToAngebotPosition(angebotPosition, selection.SelectedItem, p ?? SelectedItem);
        }));

        public abstract string ParentIdPropertyName { get; }

        public T ParentItem { get; private set; }

        /// <summary>
        /// Reads ParentItem.ID directly, so a null ParentItem throws here.
        /// </summary>
        protected override long? ParentID => ParentItem.ID;

        private RelayICommand<AngebotAuftragPosition> _CopySupplierOfferSuppliersToOtherPositionsCommand;
        /// <summary>
        /// Unlike the other two commands, this one needs an explicit parameter and ignores
        /// SelectedItem.
        /// </summary>
        public ICommand CopySupplierOfferSuppliersToOtherPositionsCommand => _CopySupplierOfferSuppliersToOtherPositionsCommand ?? (_CopySupplierOfferSuppliersToOtherPositionsCommand = new RelayICommand<AngebotAuftragPosition>((p) => p != null, (p) =>
        {
            var supplierSelection = new LieferantAuswahl(p, true) { Description = AppEx.AppFindString("selectSuppliersToCopyDescription") };
            if (supplierSelection.ShowDialog() != true)
                return;

            // The source position is left out of the targets, so suppliers cannot be copied onto
            // the position they came from.
            AngebotAuftragPositionAuswahl positionSelection = new AngebotAuftragPositionAuswahl(Items.Where(i => i != p), true) { Description = AppEx.AppFindString("selectTargetsForSupplierCopyDescription") };
            if (positionSelection.ShowDialog() != true)
                return;

            Lieferant[] lieferanten = supplierSelection.SelectedItems;
            AngebotAuftragPosition[] positionen = positionSelection.SelectedItems;
            ProgressDialog.Show((dlg, d) =>
            {
                dlg.CanCancel = true;

                // All existing inquiries for the target positions are loaded in one query before
                // the transaction, so duplicate checks run in memory; the last InBuilder argument
                // sets how an empty id list is handled.
                var existing = ConnectionHandler.SqlExecuteMapAll<Lieferantenanfrage>(new SelectBuilder()
                {
                    Fields = TableName.FromMappableObject<Lieferantenanfrage>(),
                    From = TableName.FromMappableObject<Lieferantenanfrage>(),
                    Where = InBuilder<long>.CreateFromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.AngebotAuftragPositionsID), positionen.Select(a => a.ID), true, InBuilderNoItemsBehavior.CreateInForNoItems)
                });

                if (dlg.IsCanceled)
                    return;

                // Counts pairs of position and supplier that already had an inquiry and were left
                // alone.
                int countSkiped = 0;

                ConnectionHandler.SqlUseTransaction((contrans) =>
                {
                    // One step per pair, e.g. 3 positions and 2 suppliers give Max 6; Increment
                    // runs before the skip check, so skipped pairs also advance the bar.
                    dlg.Max = positionen.Length * lieferanten.Length;
                    dlg.Value = 0;
                    dlg.IsIndeterminate = false;

                    foreach (var pos in positionen)
                    {
                        if (dlg.IsCanceled)
                            break;

                        foreach (var lief in lieferanten)
                        {
                            dlg.Increment();

                            if (dlg.IsCanceled)
                                break;

                            if (existing.Contains(e => e.AngebotAuftragPositionsID == pos.ID && e.LieferantID == lief.ID))
                            {
                                countSkiped++;
                                continue;
                            }

                            var anfrage = new Lieferantenanfrage()
                            {
                                AngebotAuftragPositionsID = pos.ID,
                                LieferantID = lief.ID,
                                Anfragemenge = pos.Anfragemenge
                            };
                            anfrage.SetDefaultValues();

                            // The inquiry quantity falls back to the position's calculation
                            // quantity when Anfragemenge is null.
                            anfrage.Kalkulation.Menge = pos.Anfragemenge ?? pos.Kalkulation.Menge;

                            // The calculation and the inquiry row are written through the same
                            // transaction, so a rollback removes both.
                            anfrage.InsertOrUpdateCalculationInDB(contrans);

                            contrans.ExecuteNonQuery(anfrage.ToInsertBuilder());
                        }
                    }

                    // A cancel at any point in the loops rolls back every inquiry inserted so far,
                    // leaving no partial copy.
                    if (dlg.IsCanceled)
                        contrans.Rollback();

                    return;
                }, throwException: true);

                // After a cancel the positions are not flagged and no summary is shown.
                if (dlg.IsCanceled)
                    return;

                dlg.IsIndeterminate = true;
                // Sets the flag only on the loaded objects; no update for it is written here.
                foreach (var s in positionen)
                    s.LieferantenanfragenGestellt = true;

                // The summary gets the skipped count and the total number of pairs, e.g. 2 skipped
                // of 6; the progress dialog is its owner.
                MetroMessageBox.Show(AppEx.AppFindString("copySupplierToPositionXCreatedYExisting", countSkiped, positionen.Length * lieferanten.Length), AppEx.AppFindString("copy"), MessageBoxButton.OK, MessageBoxImage.Asterisk, WindowStartupLocation.CenterOwner, true, false, null, null, null, null, null, (MetroWindow)dlg);
            }, modal: true);
        }));

        private RelayICommand<AngebotAuftragPosition> _EnterSupplierOfferCommand;
        public ICommand EnterSupplierOfferCommand => _EnterSupplierOfferCommand ?? (_EnterSupplierOfferCommand = new RelayICommand<AngebotAuftragPosition>((p) => SelectedItem != null || p != null, (p) =>
        {
            var angebotPosition = (AngebotAuftragPosition)(p ?? SelectedItem).Clone();

            var selection = new LieferantenAnfrageAuswahl(angebotPosition);
            if (selection.ShowDialog() != true)
                return;

            var lieferantenanfrage = selection.SelectedItem;

            bool doContinue = true;
            // Only inquiries still without feedback prompt for a feedback status; choosing Cancel
            // keeps the status and goes on to editing.
            if (lieferantenanfrage.Status == LieferantenanfrageStatus.KeineRueckmeldungErhalten || lieferantenanfrage.Status == LieferantenanfrageStatus.Erstellt)
            {
                var r = MetroMessageBox.Show(AppEx.AppFindString("changeSupplierFeedbackStatusAndDate"), AppEx.AppFindString("status"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question, yesText: AppEx.AppFindString("receivedFeedbackWithOffer"), noText: AppEx.AppFindString("receivedFeedbackWithCancellation"), cancelText: AppEx.AppFindString("doNotChange"));
                if (r == MessageBoxResult.Yes)
                {
                    lieferantenanfrage.Status = LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten;
                    lieferantenanfrage.RueckmeldeDatum = DateTime.Now;
                }
                else if (r == MessageBoxResult.No)
                {
                    lieferantenanfrage.Status = LieferantenanfrageStatus.RueckmeldungMitAbsageErhalten;
                    lieferantenanfrage.RueckmeldeDatum = DateTime.Now;
                    // A cancellation reply skips the edit dialog, but the new status and date are
                    // still saved below.
                    doContinue = false;
                }
            }

            if (doContinue)
            {
                var bearbeiten = new LieferantenAnfrageBearbeiten(lieferantenanfrage, true, angebotPosition, null, true);
                // Closing the edit dialog without confirming returns before the save, so the
                // status set above is not stored.
                if (bearbeiten.ShowDialog() != true)
                    return;
            }

            // A failed save is only reported; the code still goes on to the take question below.
            try
            {
                ConnectionHandler.SqlUseTransaction((conntrans) =>
                {
                    lieferantenanfrage.InsertOrUpdateCalculationInDB(conntrans);

                    conntrans.ExecuteNonQuery(lieferantenanfrage.ToUpdateBuilder());
                }, throwException: true);
            }
            catch (Exception exc)
            {
                exc.ShowAsErrorMessageBox(MessageBoxButton.OK);
            }

            // Taking the offer into the position is offered only once an offer has been received.
            if (lieferantenanfrage.Status == LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten)
            {
                if (MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("takeSpullierRequestQuestion"), AppEx.CurrentAppEx.FindString("take"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    TakeSupplierInquirieToAngebotPosition(angebotPosition, lieferantenanfrage, p ?? SelectedItem);
                }
            }
        }));

        public override void InitForTesting()
        {
            base.InitForTesting();
            // Test setup takes one record of each type from the database instead of a real parent.
            ParentItem = MySqlHandler.SelectSingleForCommandTesting<T>();
            DummyItem.UpdateWWSProperties(MySqlHandler.SelectSingleForCommandTesting<AngebotAuftragPosition>());
        }

        public AngebotAuftragPositionListEditViewModel(T parentItem)
        {
            ParentItem = parentItem;
        }

        protected override AngebotAuftragPosition CreatePositionFromArtikel(Artikel artikel, AngebotAuftragPosition parent, IEnumerable<int> reservedPositionNumbers)
        {
            var angebotsPosition = base.CreatePositionFromArtikel(artikel, parent, reservedPositionNumbers);
            // The shipping field is filled from the parent's address only when the parent has one
            // and the field is still blank.
            if (ParentItem is IHaveAddress iha && string.IsNullOrWhiteSpace(angebotsPosition.ArbeitsplanVersand))
                angebotsPosition.ArbeitsplanVersand = iha.Adresse.BuildAddressString();

            return angebotsPosition;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            // The filter column comes from the subclass, so one base class serves different parent
            // types.
            return AngebotAuftragPosition.SelectAllCommandWhereFilter(ParentIdPropertyName, ParentItem.ID);
        }

        private void TakeSupplierInquirieToAngebotPosition(AngebotAuftragPosition angebotPosition, Lieferantenanfrage lieferantenanfrage, AngebotAuftragPosition updateAfterSave)
        {
            // If the take step reports false, nothing is saved and the list entry stays as it was.
            if (!TakeSupplierOfferToPositionCommand.Execute(lieferantenanfrage, angebotPosition))
                return;
            try
            {
                ConnectionHandler.SqlUseTransaction((connection) =>
                {
                    angebotPosition.InsertOrUpdateCalculationInDB(connection);
                    // The calculation is stored before the position row, inside one transaction,
                    // so both are saved together or not at all.
                    connection.ExecuteNonQuery(GetUpdateCommand(angebotPosition));
                }, throwException: true);

                // The list entry is refreshed only after the commit; on an exception the error is
                // shown and the entry keeps its old values.
                if (updateAfterSave != null)
                    updateAfterSave.UpdateWWSProperties(angebotPosition);
            }
            catch (Exception exc)
            {
                exc.ShowAsErrorMessageBox(MessageBoxButton.OK);
            }
        }
    }
}
