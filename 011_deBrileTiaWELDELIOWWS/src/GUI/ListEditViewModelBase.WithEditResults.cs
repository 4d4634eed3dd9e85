/*
 * Base view model for editable lists of database-mapped objects. It provides add, change and
 * delete commands, each doing its database work inside a progress dialog and applying changes to
 * Items through that dialog's dispatcher. Subclasses plug in through virtual hooks around each
 * step, overridable command builders, and flags that control keys, reloading and selection. An
 * optional placeholder entry at the top of the list starts an add when it is selected. Edit
 * results can carry flags that open a neighbouring entry for editing next.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// T is the mapped record type; the three result types describe the outcome of an edit, one
	/// result paired with its item, and a collection of such results.
	/// </summary>
	internal abstract class ListEditViewModelBase<T, TSelectedValue, TItemEditResult, TItemEditResultWithItem, TItemEditResultWithItemCollection>
		: ListViewModelBase<T, TSelectedValue>, IWWSItemsEditList
		where T : MappableWWSObject, new()
		where TItemEditResult : IItemEditResult
		where TItemEditResultWithItem : IItemEditResult<T>
		where TItemEditResultWithItemCollection : ItemEditResultCollection<TItemEditResultWithItem>, new()
	{
		#region Fields

		private RelayICommand _AddCommand;
		private RelayICommand<T> _ChangeCommand;
		private RelayICommand<T> _DeleteCommand;
		private T createNewEntryitem;
		private T selectedItemBeforeCreateNewEntry;

		#endregion

		#region Properties

		public event EventHandler<T> ItemAddedEvent;
		public event EventHandler<T> ItemChangedEvent;

		public ICommand AddCommand
		{
			get
			{
				if (_AddCommand == null)
					_AddCommand = new RelayICommand(p => ParentID != 0, p =>
						{
							TItemEditResultWithItemCollection results;

							// The parameter can be a ready collection or a single result, which
							// gets wrapped. Anything else asks the subclass through CreateNew,
							// which throws NotSupportedException unless it is overridden.
							if (p is TItemEditResultWithItemCollection)
								results = (TItemEditResultWithItemCollection)p;
							else if (p is TItemEditResultWithItem res)
							{
								results = new TItemEditResultWithItemCollection();
								results.Add(res);
							}
							else
								results = CreateNew();

							// CreateNew may return null, so the null-conditional call and the
							// check below treat that the same as nothing succeeded.
							var succeededItems = results?.GetSucceeded();

							if (succeededItems != null && succeededItems.Count > 0)
							{
								ProgressDialog.Show((progress, d) =>
								{
									foreach (var addItemResult in succeededItems)
									{
										long insertID = 0;
										// Each item gets its own transaction, and PreInsert's work
										// shares that transaction with the insert.
										MySqlHandler.SqlUseTransaction((conntrans) =>
																 {
																	 PreInsert(addItemResult, conntrans, progress, d);
																	 var insertCmd = GetInsertIntoCommand(addItemResult.Item);
																	 insertID = conntrans.ExecuteNonQuery(insertCmd);
																 });

										void AddItemAfterDBInsert()
										{
											Items.Add(addItemResult.Item);
										}


										if (InsertUsesAutoIncrementKey)
										{
											// With an auto-increment key, insertID is the id that
											// ExecuteNonQuery returned for the insert, and only
											// then does the item get its primary key.
											{
												void UpdateItemID()
												{
													addItemResult.Item.SetIdentifyingValue(insertID);
												}

												// The key is set before AddItemAfterDBInsert runs,
												// so the item already carries its ID when it appears
												// in Items.
												d.Invoke(UpdateItemID);
											}
										}

										d.Invoke(AddItemAfterDBInsert);

										// Selecting by ID is skipped when the list is reloaded,
										// because the reload replaces Items anyway.
										if (!ReloadCompleteListAfterInsert && SelectItemsAfterInsert)
										{
											{
												void SetSelectedValue()
												{
													SelectedValue = (TSelectedValue)addItemResult.Item.GetIdentifyingValue();
												}

												d.Invoke(SetSelectedValue);
											}
										}

										PostAdd(addItemResult, progress, d);
									}

									// The reload happens once, after all inserts, not once per
									// item.
									if (ReloadCompleteListAfterInsert)
										InitItems(progress, d);

									// Only the first succeeded item is reported, even when several
									// were added.
									ItemAddedEvent?.Invoke(this, succeededItems.First().Item);
								});
							}
							else if (SelectedItem == createNewEntryitem)
								SelectedItem = selectedItemBeforeCreateNewEntry; // An add cancelled from the placeholder selects the entry before it again
							
							// This runs whether or not anything was stored, for every result in
							// the collection, including failed ones.
							ExecuteItemResultActions(results);
						});
				return _AddCommand;
			}
		}

		public ICommand ChangeCommand
		{
			get
			{
				if (_ChangeCommand == null)
				{
					_ChangeCommand = new RelayICommand<T>(p => SelectedItem != null || p != null, p =>
						{
							var oldItem = p ?? SelectedItem;
							// The edit works on a clone, so the shown item keeps its values until
							// the update has been written.
							var newItem = oldItem.Clone<T>();
							// Because the clone is passed by ref, UpdateSelectedItem may replace
							// it with another instance, which is then what gets stored.
							TItemEditResult res = UpdateSelectedItem(ref newItem);
							// A null result counts as failure and goes to PostUpdateFailed.
							if (res != null && res.HasSucceeded)
							{
								ProgressDialog.Show((dlg, d) =>
								{
									MySqlHandler.SqlUseTransaction(delegate(ITransactionCommandExecutor<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction> conntrans)
									{
										PreUpdate(oldItem, newItem, conntrans, dlg, d);

										var updateCmd = GetUpdateCommand(newItem);
										conntrans.ExecuteNonQuery(updateCmd);
									});

									// PostUpdate runs after the transaction and before the shown
									// item is given the new values.
									PostUpdate(oldItem, newItem, dlg, d);
									{
										void Action()
										{
											oldItem.UpdateWWSProperties(newItem);
										};
										d.Invoke(Action);
									}
									// The event carries the original instance, which by now holds
									// the new values.
									ItemChangedEvent?.Invoke(this, oldItem);
								});
							}
							else
								PostUpdateFailed(oldItem, newItem);

							ExecuteItemResultActions(res, oldItem);
						});
				}
				return _ChangeCommand;
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				if (_DeleteCommand == null)
				{
					_DeleteCommand = new RelayICommand<T>(p => SelectedItem != null || p != null, p =>
					{
						// Any answer other than Yes, including closing the box, leaves the item
						// untouched.
						if (MetroMessageBox.Show(
								AppEx.CurrentAppEx.FindString("deleteEntryQuestion"),
								AppEx.CurrentAppEx.FindString("delete"),
								MessageBoxButton.YesNo) != MessageBoxResult.Yes)
							return;
						var item = p ?? SelectedItem;
						ProgressDialog.Show((progress, d) =>
						{
							PreDelete(item, progress, d);

							var deleteCmd = GetDeleteCommand(item);
							// The delete is a single statement run outside a transaction.
							MySqlHandler.SqlExecuteNonQuery(deleteCmd);
							// The removal is queued on the dispatcher without waiting for it.
							d.InvokeAsync(() => { return this.Items.Remove(item); });
							this.SelectedValue = default;
							PostDelete(item, progress, d);
							// A null item tells listeners that an entry was removed rather than
							// changed.
							ItemChangedEvent?.Invoke(this, null);
						});
					});
				}
				return _DeleteCommand;
			}
		}

		protected virtual bool CreateNewEntryItemAddIsAllowed => false;

		protected virtual bool InsertUsesAutoIncrementKey => false;

		/// <summary>
		/// ID of the record whose child rows the list holds, null for a list of its own. Add is
		/// offered only once that record is in the database, so no row is stored under ID 0.
		/// </summary>
		protected virtual long? ParentID => null;

		protected virtual bool ReloadCompleteListAfterInsert => false;

		protected virtual bool SelectItemsAfterInsert => true;

		#endregion

		#region Methods

		public void AddCreateNewEntryEntry()
		{
			// The placeholder is created at most once per view model, and never in design mode.
			if (createNewEntryitem != null || this.IsInDesignMode())
				return;
			DisableLoadingItem = true;
			createNewEntryitem = GetAddCreateNewEntryEntryItem();
			// If adding through the placeholder is not allowed, the item is still kept but never
			// shown.
			if (CreateNewEntryItemAddIsAllowed && createNewEntryitem != null)
				Items?.Insert(0, createNewEntryitem);
		}

		public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
		{
			// The base list of test commands is extended with insert, update and delete commands
			// built from DummyItem.
			return new List<KeyValuePair<string, IQueryBuilder>>(base.GetCommandsForTesting())
			{
				new KeyValuePair<string, IQueryBuilder>("Insert", GetInsertIntoCommand(this.DummyItem)),
				new KeyValuePair<string, IQueryBuilder>("Update", GetUpdateCommand(this.DummyItem)),
				new KeyValuePair<string, IQueryBuilder>("Delete", GetDeleteCommand(this.DummyItem)),
			};
		}

		protected virtual TItemEditResultWithItemCollection CreateNew() =>
			throw new NotSupportedException();

		protected virtual T GetAddCreateNewEntryEntryItem() => throw new NotSupportedException();

		protected virtual DeleteBuilder GetDeleteCommand(T item) => item.ToDeleteBuilder();

		protected virtual InsertIntoBuilder GetInsertIntoCommand(T item) => item.ToInsertBuilder(!InsertUsesAutoIncrementKey);

		protected virtual UpdateBuilder GetUpdateCommand(T item) => item.ToUpdateBuilder();

		/// <summary>
		/// Drops the loaded items and starts loading the complete list again, on the dialog's dispatcher.
		/// </summary>
		protected void InitItems(ProgressDialog progress, Dispatcher dispatcher)
		{
			dispatcher.Invoke(() => { Items = null; return Items; });
		}

		protected override void Loaded()
		{
			base.Loaded();
			// Loading rebuilds Items, so the placeholder is put back at the top after each load.
			if (createNewEntryitem != null && CreateNewEntryItemAddIsAllowed)
				Items.Insert(0, createNewEntryitem);
		}

		protected virtual void PostAdd(TItemEditResultWithItem item, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected virtual void PostDelete(T item, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected virtual void PostUpdate(T oldItem, T newItem, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected virtual void PostUpdateFailed(T oldItem, T newItem)
		{ }

		protected virtual void PreDelete(T item, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected virtual void PreInsert(TItemEditResultWithItem item, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected virtual void PreUpdate(T oldItem, T newItem, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
		{ }

		protected override void SelectedItemChanged(T oldItem, T newItem)
		{
			// Picking the placeholder entry starts an add instead of selecting a record. The add runs
			// once the box has finished its selection, so a cancelled add puts the box, and the
			// value bound to it, back on the entry selected before.
			if (newItem != null && newItem == createNewEntryitem)
			{
				// The earlier selection is kept so that a cancelled add can restore it.
				selectedItemBeforeCreateNewEntry = oldItem;
				Application.Current.Dispatcher.InvokeAsync(() => AddCommand.ExecuteIfEnabled());
			}
		}

		protected virtual TItemEditResult UpdateSelectedItem(ref T item) => throw new NotSupportedException();

		private void ExecuteItemResultActions(TItemEditResultWithItemCollection results)
		{
			// A null collection, which CreateNew can return, has nothing to act on.
			if (results == null)
				return;
			foreach (var r in results)
				ExecuteItemResultActions(r, r?.Item);
		}

		private void ExecuteItemResultActions(IItemEditResult res, T item)
		{
			if (item == null || res == null)
				return;
			// If both flags are set, EditPrevious wins. The neighbour is opened for editing
			// through ChangeCommand, so a chain of edits steps through the list.
			if (res.Flags.HasFlag(ResultFlags.EditPrevious) || res.Flags.HasFlag(ResultFlags.EditNext))
			{
				// Example: an item at index 3 with EditNext moves to index 4, and with
				// EditPrevious to index 2. Whether anything opens depends on TryGet finding an
				// entry at that index.
				var idx = this.Items.IndexOf(item);
				if (res.Flags.HasFlag(ResultFlags.EditPrevious))
					idx--;
				else
					idx++;

				if (Items.TryGet(idx, out var item2))
					ChangeCommand?.ExecuteIfEnabled(item2);
			}
		}

		#endregion
	}
}
