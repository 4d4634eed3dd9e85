/*
 * Opens an item window from a search value. A select limited to two ID rows sorts the matches into
 * none, one or several, and runs under a progress dialog. No match offers to run a create command.
 * One match sends its ID to the target window. Several open a selection dialog and send the chosen
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: ShowHelper

	internal static class ShowHelper
	{
		#region Subtypes

		/// <summary>
		/// Mapping target that holds only an ID. Any table's ID column can be read into it.
		/// </summary>
		public class Dummy : MappableObject
		{
			#region Properties

			[MappableAttribute]
			public long ID { get; set; }

			#endregion
		}

		public delegate long? CheckIfSingleElementExistsDelegate(out bool multiple);

		#endregion

		#region Methods

		public static long? CheckIfSingleElementExists(SelectBuilder sb, out bool multiple)
		{
			// Overwrites the caller's limit. Two rows are enough to tell one match from several.
			// For example, 0 rows gives null with multiple false, 1 row gives its ID, and 2 rows
			// give null with multiple true.
			sb.Limit = new Limit(2);
			List<Dummy> all = ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>.SqlExecuteMapAll<List<Dummy>, Dummy>(sb);
			multiple = all.Count > 1;
			if(all.Count == 1) return all[0].ID;
			return null;
		}

		public static long? CheckIfSingleElementExists<T>(string nameofSearchProperty, long searchValue, out bool multiple) where T : MappableObjectID
		{
			// Selects T's ID column, aliased to Dummy.ID, from T's table where the named property
			// equals searchValue.
			SelectBuilder sb = new SelectBuilder
			{
				Fields = Field.FromMappableObject<T, Dummy>(nameof(MappableObjectID.ID), nameof(MappableObjectID.ID)),
				From = TableName.FromMappableObject<T>(),
				Where = FieldValueComparer.FromMappableObject<T>(nameofSearchProperty, Operator.Equal, searchValue)
			};

			return CheckIfSingleElementExists(sb, out multiple);
		}

		public static void Show<TAuswahl, Titem, TWindow>(CheckIfSingleElementExistsDelegate del, ICommand createCommand, Func<TAuswahl> createAuswahlBase, Func<TAuswahl, long> getSelectedID) where TAuswahl : AuswahlDialog<Titem>
			where TWindow : Window, IWindowCommandReceiver<long>
		{
			long? singleNumber = null;
			bool multiple = false;

			// The branches below read singleNumber and multiple only after this call returns, so
			// they depend on the check having finished inside it.
			ProgressDialog.Show((dlg, d) =>
			{
				dlg.Title = AppEx.AppFindString("pleaseWait");
				singleNumber = del(out multiple);
			});

			if(multiple == false && singleNumber == null)
			{
				//Do you want to create a new instance?
				if(MetroMessageBox.Show(AppEx.AppFindString("showItemListNoItemsFoundCreateQuestion"), AppEx.AppFindString("notFound"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					// createCommand may be null; then answering yes does nothing.
					createCommand?.ExecuteIfEnabled();
				}
			}
			else if(multiple == false && singleNumber != null)
			{
				AppEx.CurrentAppEx.SendCommandToWindow<TWindow, long>(singleNumber.Value);
			}
			else
			{
				// Reached whenever multiple is true. If the dialog is cancelled, nothing is sent.
				TAuswahl dlg = createAuswahlBase();
				if(dlg.ShowDialog() == true)
				{
					long lastId = getSelectedID(dlg);
					AppEx.CurrentAppEx.SendCommandToWindow<TWindow, long>(lastId);
				}
			}
		}

		public static void Show<T, TAuswahl, TWindow>(string nameofSearchProperty, long id, ICommand createCommand, Func<TAuswahl> createAuswahlBase, Func<TAuswahl, long> getSelectedID) where T : MappableObjectID where TAuswahl : AuswahlDialog<T>
			where TWindow : Window, IWindowCommandReceiver<long>
		{
			// Adapts the generic ID lookup to the delegate shape the other overload expects.
			Show<TAuswahl, T, TWindow>((out bool multiple) => CheckIfSingleElementExists<T>(nameofSearchProperty, id, out multiple), createCommand, createAuswahlBase, getSelectedID);
		}

		#endregion
	}

	#endregion
}
