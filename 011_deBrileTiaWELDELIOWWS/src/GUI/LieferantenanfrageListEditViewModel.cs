/*
 * Lists, creates and edits supplier inquiry rows, optionally limited to one parent position, and
 * loads them through a select joined with supplier and Kalkulation data. The select is narrowed by
 * supplier, status, request-date and feedback-date filters, and each filter change sets Items to
 * null. New rows come from a supplier picker, one row per chosen supplier. Before every insert or
 * update, the row's Kalkulation is written in the same transaction so the row carries its key.
 * After an add or delete, if the user agrees, the same supplier's inquiry is copied to or removed
 * from the parent's child positions.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
   internal class LieferantenanfrageListEditViewModel : ListEditViewModelBase<Lieferantenanfrage, long>
   {
      /// <summary>
      /// A null parent drops the position condition from the select; a null allOtherItems turns off
      /// the child-position handling in PostAdd and PostDelete.
      /// </summary>
      public LieferantenanfrageListEditViewModel(AngebotAuftragPosition parent, IEnumerable<AngebotAuftragPosition> allOtherItems)
      {
         ParentItem = parent;
         AllOtherItems = allOtherItems;
      }

      /// <summary>
      /// Leaves both parent and other items null; InitForTesting fills ParentItem afterwards.
      /// </summary>
      public LieferantenanfrageListEditViewModel() : this(null, null)
      {

      }

      /// <summary>
      /// Set only by ChangeOpenKalkulationCommand just before ChangeCommand runs, read by
      /// UpdateSelectedItem and reset in its finally block, so a later plain change does not
      /// inherit it.
      /// </summary>
      public bool ChangeCommandIsOpenKalkulationCommand { get; private set; }

      /// <summary>
      /// Its availability follows ChangeCommand.CanExecute, so both commands are enabled under the
      /// same conditions.
      /// </summary>
      public ICommand ChangeOpenKalkulationCommand
      {
         get
         {
            if (_ChangeOpenKalkulationCommand == null)
               _ChangeOpenKalkulationCommand = new RelayICommand(p => ChangeCommand.CanExecute(p), p =>
               {
                  ChangeCommandIsOpenKalkulationCommand = true;
                  ChangeCommand.Execute(p);
               });
            return _ChangeOpenKalkulationCommand;
         }
      }

      public DateTimeRange FeedbackDateFilter
      {
         get
         {
            // Created lazily, so the SelectionChanged handler is attached once per instance.
            if (_FeedbackDateFilter == null)
            {
               _FeedbackDateFilter = new DateTimeRange();
               _FeedbackDateFilter.SelectionChanged += DatumRange_SelectionChanged;
            }
            return _FeedbackDateFilter;
         }
      }

      public AngebotAuftragPosition ParentItem { get; private set; }
      /// <summary>
      /// Other positions that GetChildPositions searches for children of ParentItem.
      /// </summary>
      private readonly IEnumerable<AngebotAuftragPosition> AllOtherItems;

      public DateTimeRange RequestDateFilter
      {
         get
         {
            if (_RequestDateFilter == null)
            {
               _RequestDateFilter = new DateTimeRange();
               _RequestDateFilter.SelectionChanged += DatumRange_SelectionChanged;
            }
            return _RequestDateFilter;
         }
      }


      public MultiSelectEnumFilter<LieferantenanfrageStatus> SelectedStatusFilter
      {
         get
         {
            if (_SelectedStatusFilter == null)
            {
               // Any change of the status selection sets Items to null, the same reaction as the
               // date ranges.
               _SelectedStatusFilter = new MultiSelectEnumFilter<LieferantenanfrageStatus>(() => Items = null);
            }
            return _SelectedStatusFilter;
         }
      }


      public ObjectFilter<Lieferant, LieferantAuswahl> SupplierFilter
      {
         get
         {
            if (_SupplierFilter == null)
            {
               // Changing the supplier selection sets Items to null.
               _SupplierFilter = new ObjectFilter<Lieferant, LieferantAuswahl>(i => Items = null);
            }

            return _SupplierFilter;
         }
      }


      protected sealed override bool InsertUsesAutoIncrementKey
      {
         get
         {
            // PostAdd passes the negation of this, false, to ToInsertBuilder for copied rows.
            return true;
         }
      }
      public override void InitForTesting()
      {
         base.InitForTesting();
         // Takes an existing position and supplier from the database so DummyItem refers to real
         // rows.
         ParentItem = MySqlHandler.SelectSingleForCommandTesting<AngebotAuftragPosition>();
         DummyItem.AngebotAuftragPositionsID = ParentItem.ID;
         DummyItem.LieferantID = MySqlHandler.SelectSingleForCommandTesting<Lieferant>().ID;
      }

      protected override ItemEditResultWithItemCollection<Lieferantenanfrage> CreateNew()
      {
         // The dialog receives the supplier IDs already present in Items.
         var frm = new LieferantAuswahl(from af in Items select af.LieferantID, true);
         // A cancelled dialog yields null, so nothing is added.
         if (frm.ShowDialog() != true)
            return null;
         var m = new List<Lieferantenanfrage>();
         foreach (var l in frm.SelectedItems)
         {
            Lieferantenanfrage x = new Lieferantenanfrage()
            {
               AngebotAuftragPositionsID = ParentItem.ID,
               LieferantID = l.ID,
               LieferantName = l.Name,
               Anfragemenge = ParentItem.Anfragemenge
            };
            SettingHelper.SetDefaultValues(x);
            // Runs after SetDefaultValues so the defaults cannot overwrite it; for example,
            // Anfragemenge 5 gives Menge 5, while a null Anfragemenge with a parent
            // Kalkulation.Menge of 12 gives 12.
            x.Kalkulation.Menge = ParentItem.Anfragemenge ?? ParentItem.Kalkulation.Menge;
            m.Add(x);
         }
         return new ItemEditResultWithItemCollection<Lieferantenanfrage>(m);
      }

      protected override SelectBuilder GetBaseSelectCommand()
      {
         var cmd = new SelectBuilder()
         {
            Fields = TableName.FromMappableObject<Lieferantenanfrage>(),
            From = TableName.FromMappableObject<Lieferantenanfrage>()
         };
         // Without a parent the select covers inquiries of every position.
         if (ParentItem != null)
            cmd.Where = FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.AngebotAuftragPositionsID), Operator.Equal, ParentItem.ID);
         cmd.AddLieferantSelectAndJoin<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.LieferantID), nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.LieferantName), false);
         cmd.AddKalkulationSelectAndJoin<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.KalkulationID));
         // The conditions added below are ANDed with the parent condition, if there is one.
         var where = cmd.GetWhereAsAnd();
         if (SupplierFilter.Item != null)
            where.Add(FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.LieferantID), Operator.Equal, SupplierFilter.Item.ID));
         where.Add(SelectedStatusFilter.GetWhereFilter<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.Status)));
         where.Add(RequestDateFilter.GetWhereFromMappableObject<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.AnfrageDatum)));
         where.Add(FeedbackDateFilter.GetWhereFromMappableObject<Lieferantenanfrage>(nameof(de.BrileTia.WELDELIO.WWS.Objects.Lieferantenanfrage.RueckmeldeDatum)));
         return cmd;
      }
      protected virtual void InsertOrUpdateKalkulation(Lieferantenanfrage item, ICommandExecutor transaction)
      {
         // With no key yet, the Kalkulation is inserted and the value returned by ExecuteNonQuery
         // is stored as its key; otherwise the existing row is updated.
         if (!item.KalkulationID.HasValue)
            item.KalkulationID = transaction.ExecuteNonQuery(item.Kalkulation.ToInsertBuilder(false));
         else
            transaction.ExecuteNonQuery(item.Kalkulation.ToUpdateBuilder(false));
      }

      protected override void PostAdd(ItemEditResult<Lieferantenanfrage> t, ProgressDialog dialog, Dispatcher dispatcher)
      {
         // Only a parent that is not a sub-position passes its inquiries on to child positions.
         if (AllOtherItems != null && !ParentItem.IsUnterposition)
         {
            var childItems = new List<AngebotAuftragPosition>(AllOtherItems.GetChildPositions(ParentItem));

            if (childItems.Count > 0 && MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("addsupplierInquirieToChildItems"), AppEx.CurrentAppEx.FindString("supplierInquiries"), MessageBoxButton.YesNo, owner: dialog) == MessageBoxResult.Yes)
            {
               // All copies are written in one transaction.
               ConnectionHandler.SqlUseTransaction(connectiontransaction =>
               {
                  foreach (var i in childItems)
                  {
                     // Counts the inquiries that already link this child position to the same
                     // supplier; a null count is treated as 0, and a copy is made only when none
                     // exists, so adding twice creates no duplicates.
                     if (connectiontransaction.ExecuteScalar<int?>(new SelectBuilder() { Fields = Count.All, From = TableName.FromMappableObject<Lieferantenanfrage>(), Where = new AndWhere() { FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.AngebotAuftragPositionsID), Operator.Equal, i.ID), FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.LieferantID), Operator.Equal, t.Item.LieferantID) } }).GetValueOrDefault() <= 0)
                     {
                        var lf = t.Item.Clone<Lieferantenanfrage>();
                        // Clearing the key makes InsertOrUpdateKalkulation insert a separate
                        // Kalkulation row for the copy instead of updating the parent's row.
                        lf.KalkulationID = null;
                        lf.AngebotAuftragPositionsID = i.ID;
                        InsertOrUpdateKalkulation(lf, connectiontransaction);
                        // The Kalkulation is inserted first because the copy's KalkulationID must
                        // be set before the copy itself is inserted.
                        connectiontransaction.ExecuteNonQuery(lf.ToInsertBuilder(!InsertUsesAutoIncrementKey));
                     }
                  }
               });
            }
         }
      }

      protected override void PostDelete(Lieferantenanfrage t, ProgressDialog dlg, Dispatcher dispatcher)
      {
         // The base handling runs before the question to the user about child positions.
         base.PostDelete(t, dlg, dispatcher);
         if (AllOtherItems != null && !ParentItem.IsUnterposition)
         {
            var childItems = new List<AngebotAuftragPosition>(AllOtherItems.GetChildPositions(ParentItem));
            if (childItems.Count > 0 && MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("removesupplierInquirieToChildItems"), AppEx.CurrentAppEx.FindString("supplierInquiries"), MessageBoxButton.YesNo, owner: dlg) == MessageBoxResult.Yes)
            {
               ConnectionHandler.SqlUseTransaction(connectiontransaction =>
               {
                  // A single statement removes this supplier's inquiries from all child positions
                  // at once.
                  connectiontransaction.ExecuteNonQuery(new DeleteBuilder()
                  {
                     TableName = TableName.FromMappableObject<Lieferantenanfrage>(),
                     Where = new AndWhere() { InBuilder<long>.CreateFromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.AngebotAuftragPositionsID), childItems.Select(i => i.ID), true), FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.LieferantID), Operator.Equal, t.LieferantID) }
                  });
               });
            }
         }
      }

      protected override void PreInsert(ItemEditResult<Lieferantenanfrage> item, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
      {
         // The Kalkulation is written first so the inquiry row is inserted with its KalkulationID.
         InsertOrUpdateKalkulation(item.Item, transaction);
      }

      protected override void PreUpdate(Lieferantenanfrage oldItem, Lieferantenanfrage item, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
      {
         // An update also covers a Kalkulation that was never stored, because a missing key leads
         // to an insert.
         InsertOrUpdateKalkulation(item, transaction);
      }

      protected override ItemEditResult UpdateSelectedItem(ref Lieferantenanfrage item)
      {
         try
         {
            // The flag is passed to the dialog, and the finally block clears it even if the dialog
            // throws.
            var frm = new LieferantenAnfrageBearbeiten(item, ChangeCommandIsOpenKalkulationCommand, ParentItem, null, false);
            // Only a dialog that ends with true counts as a successful edit.
            return frm.ShowDialog() == true;
         }
         finally
         {
            ChangeCommandIsOpenKalkulationCommand = false;
         }
      }

      /// <summary>
      /// Both date ranges share this handler, so a change in either one sets Items to null.
      /// </summary>
      private void DatumRange_SelectionChanged(object sender, DateTimeRange e)
      {
         Items = null;
      }

      #region Fields

      private RelayICommand _ChangeOpenKalkulationCommand;

      private DateTimeRange _FeedbackDateFilter;

      private DateTimeRange _RequestDateFilter;

      private MultiSelectEnumFilter<LieferantenanfrageStatus> _SelectedStatusFilter;

      private ObjectFilter<Lieferant, LieferantAuswahl> _SupplierFilter;

      #endregion
   }
}
