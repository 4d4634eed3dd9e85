/*
 * Edit view model for one material provision, which belongs to an order. A new record is created
 * only after an order is picked, and its positions list is rebuilt each time an item loads:
 * PreLoad sets Positionen to null and PostLoad creates a fresh one for the loaded item. Printing
 * runs inside a progress dialog and prepares print data from Item and the loaded positions. It
 * then reads the order, supplier, contact, shipping method and each position's related records
 * from the database. An open record is moved to printed status and saved before the preview
 * appears.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;
using de.BrileTia.UI.Dialogs;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class MaterialbeistellungErstellenBearbeitenViewModel : ErstellenBearbeitenViewModelBase<Materialbeistellung>
	{
		RelayICommand _OpenOrderCommand;
		public ICommand OpenOrderCommand
		{
			get
			{
				// Built on first read and reused afterwards, and enabled only while an item is
				// loaded.
				if (_OpenOrderCommand == null)
					_OpenOrderCommand = new RelayICommand(p => Item != null, p =>
					{
						CurrentAppEx.SendCommandToWindow<AuftragErstellenBearbeiten, long>(Item.AuftragID);
					});
				return _OpenOrderCommand;
			}
		}

		MaterialbeistellungPositionListEditViewModel _Positionen;
		public MaterialbeistellungPositionListEditViewModel Positionen
		{
			get { return _Positionen; }
			set { _Positionen = value; RaisePropertyChanged(nameof(Positionen)); }
		}

		RelayICommand<PrintFlags?> _PrintCommand;
		public ICommand PrintCommand
		{
			get
			{
				// Needs a print flag argument, a loaded item and a positions list that has
				// finished loading, because the print data is built from Positionen.Items.
				if (_PrintCommand == null)
					_PrintCommand = new RelayICommand<PrintFlags?>(p => p != null && Item != null && Positionen != null && !Positionen.IsLoading, p =>
					{
						ProgressDialog.Show((dlg, d) =>
						{
							PrintData<Materialbeistellung, MaterialbeistellungPosition, PrintMaterialbeistellung, PrintMaterialbeistellungPosition> data = PrintFormHelper.PreparePrint<Materialbeistellung, MaterialbeistellungPosition, PrintMaterialbeistellung, PrintMaterialbeistellungPosition>(dlg, d, PrintFormKey.Materialbeistellung, Item, Positionen.Items, p, CurrentAppEx.FindString("materialProvision"), Item.ID.ToString());
							// A null result ends the print with nothing shown and the record's
							// status unchanged.
							if (data == null)
								return;

							// The order comes from the query in
							// GetPrintSelectAuftragSelectBuilder, which matches the order ID to
							// the print item's AuftragID.
							data.Item.Auftrag = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<Auftrag>(GetPrintSelectAuftragSelectBuilder(data.Item));
							data.Item.Lieferant = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Lieferant>(data.Item.LieferantID);
							if (data.Item.Lieferant != null)
							{
								// The contact person is looked up only when the supplier was found
								// and names a request contact.
								if (data.Item.Lieferant.AnfrageAnsprechpartner != null)
									data.Item.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(data.Item.Lieferant.AnfrageAnsprechpartner.Value);
							}

							if (data.Item.VersandartID != null)
								data.Item.Versandart = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Versandart>(data.Item.VersandartID.Value);

							// Positions are filled in parallel, and each iteration writes only to
							// its own position; within one iteration the order position must be
							// read first, because the article ID is taken from it.
							Parallel.ForEach(data.Positions, (PrintMaterialbeistellungPosition position) =>
							{
								position.AngebotAuftragPosition = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<AngebotAuftragPosition>(position.AngebotAuftragPositionID);
								position.Artikel = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Artikel>(position.AngebotAuftragPosition.ArtikelID);
								if (position.WerkzeugID != null)
									position.Werkzeug = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Werkzeug>(position.WerkzeugID.Value);
								if (position.MengeneinheitID != null)
									position.Mengeneinheit = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Mengeneinheit>(position.MengeneinheitID.Value);
							});

							// Printing an open record marks it as printed and saves it; a record
							// in any other status is printed without change.
							if (Item.Status == MaterialbeistellungStatus.Erstellt)
							{
								Item.Status = MaterialbeistellungStatus.Gedruckt;
								// The save opens its own progress dialog, so it runs on the UI
								// thread, and only if the save command is enabled at that moment.
								d.Invoke(() => SaveCommand.ExecuteIfEnabled());
							}
							// The preview opens after any status change and is given the current
							// time.
							data.ShowListPageDocumentPaginatorPeview<de.BrileTia.Printing.Controls.XAMLListPage>(DateTime.Now);
						});
					});
				return _PrintCommand;
			}
		}

		RelayICommand _SelectSupplierCommand;
		public ICommand SelectSupplierCommand
		{
			get
			{
				if (_SelectSupplierCommand == null)
					_SelectSupplierCommand = new RelayICommand(p => Item != null, p =>
					{
						LieferantAuswahl auswahl = new LieferantAuswahl();
						// Cancelling the supplier dialog leaves the current supplier as it was.
						if (auswahl.ShowDialog() != true)
							return;

						Item.LieferantID = auswahl.SelectedItem.ID;
						Item.LieferantName = auswahl.SelectedItem.Name;
						// Supplier ID and name are already set at this point, so answering no
						// keeps the new supplier but skips taking its address.
						if (MetroMessageBox.Show(CurrentAppEx.FindString("takeAddressQuestion"), CurrentAppEx.FindString("take"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
							return;
						PersonenAdressAuswahl<Lieferant>.SelectAndSet(auswahl.SelectedItem.ID, Item);
					});
				return _SelectSupplierCommand;
			}
		}

		TakeAdresseFromLieferantCommand _TakeAdressFromSupplier;
		public ICommand TakeAdressFromSupplier
		{
			get
			{
				// The supplier ID and the item are read through delegates when the command runs,
				// so the command always uses the item loaded at that moment.
				if (_TakeAdressFromSupplier == null)
					_TakeAdressFromSupplier = new TakeAdresseFromLieferantCommand(p => Item != null, () => Item.LieferantID, () => Item);
				return _TakeAdressFromSupplier;
			}
		}

		public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
		{
			// Registers the order query under its method name next to the base queries; the query
			// is built from an empty print item.
			return ICommandTestsHelper.Add(base.GetCommandsForTesting(), "GetPrintSelectAuftragSelectBuilder", GetPrintSelectAuftragSelectBuilder(new PrintMaterialbeistellung()));
		}

		protected override Materialbeistellung GetNewEmptyItem()
		{
			// A material provision belongs to an order: New asks for it and takes its ID; cancelled,
			// nothing is created.
			Auftrag auftrag = new AuftragAuswahl().ShowAndGetResult();
			return auftrag == null ? null : new Materialbeistellung() { Datum = DateTime.Now, AuftragID = auftrag.ID };
		}

		protected override SelectBuilder GetSearchItemcommand(string str)
		{
			SelectBuilder command = base.GetSearchItemcommand(str);
			// The provision's view under the table's name also gives the order number.
			command.From = ViewUnderTableName;
			// Joins the supplier so that search results also carry LieferantName.
			command.AddLieferantSelectAndJoin<Materialbeistellung>(nameof(Materialbeistellung.LieferantID), nameof(Materialbeistellung.LieferantName), true);
			return command;
		}

		protected override void PostLoad(Materialbeistellung item)
		{
			base.PostLoad(item);
			// Each loaded item gets its own positions list, and the print command stays disabled
			// until that list has finished loading.
			Positionen = new MaterialbeistellungPositionListEditViewModel(item);
		}

		protected override void PreLoad()
		{
			base.PreLoad();
			// Dropping the previous positions first keeps the print command disabled while the
			// next item loads.
			Positionen = null;
		}

		protected override long? SelectItemInAuswahlDialog(string searchText)
		{
			MaterialbeistellungAuswahl auswahl = new MaterialbeistellungAuswahl();
			// The caller's search text is passed on to the dialog; cancelling returns null instead
			// of an ID.
			auswahl.AuswahlInfos.ViewModel.SearchText = searchText;
			return auswahl.ShowDialog() == true ? (long?)auswahl.SelectedItem.ID : null;
		}

		/// <summary>
		/// Builds a query on the order table that is filtered to the single order whose ID equals
		/// the print item's AuftragID.
		/// </summary>
		SelectBuilder GetPrintSelectAuftragSelectBuilder(PrintMaterialbeistellung bereitstellungsItem)
		{
			return new SelectBuilder()
			{
				Fields = TableName.FromMappableObject<Auftrag>(),
				From = TableName.FromMappableObject<Auftrag>(),
				Where = FieldValueComparer.FromMappableObject<Auftrag>(nameof(Auftrag.ID), Operator.Equal, bereitstellungsItem.AuftragID)
			};
		}
	}
}
