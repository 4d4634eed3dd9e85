/*
 * Edits the position list of one Bestellung on top of the generic PositionListEditViewModel.
 * Positions are loaded by the Bestellung's ID and joined with article and unit data. Commands
 * record received quantities and set the interim storage location on the linked
 * AngebotAuftragPosition. Recording a quantity and saving an edited item end the same way: the
 * linked position's status is updated first, then the user may be asked to mark the whole
 * Bestellung as LieferungErhalten. Database work runs inside ProgressDialog callbacks, and user
 * prompts run before or after them.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class BestellungPositionListEditViewModel : PositionListEditViewModel<BestellungPosition>
	{
		#region construction
		/// <summary>
		/// The object passed in fixes ParentID and the load filter, so it decides which positions
		/// this list shows.
		/// </summary>
		public BestellungPositionListEditViewModel(Bestellung bestelung)
		{
			this.Bestellung = bestelung;
		}


		/// <summary>
		/// Wraps a newly created Bestellung, so ParentID and the filter use that object's ID.
		/// </summary>
		public BestellungPositionListEditViewModel() : this(new Bestellung())
		{

		} 
		#endregion
		#region properties
		public Bestellung Bestellung { get; private set; }

		protected override long? ParentID => Bestellung.ID;

		#endregion

		#region commands
		private RelayICommand<BestellungPosition> _EnterRecievedAmountCommand;

		public ICommand EnterRecievedAmountCommand
		{
			get
			{
				// Each command is created on first access and then reused from its backing field.
				if (_EnterRecievedAmountCommand == null)
					_EnterRecievedAmountCommand = new RelayICommand<BestellungPosition>(p => p != null, p =>
					{
						var amount = EnterAmount.Enter(0, p.Kalkulation.Menge, p.MengeErhalten, true);
						// A null result means the input was cancelled, and the position stays
						// unchanged.
						if (amount.HasValue)
							SetRecievedAmount(p, (int)amount.Value);
					});
				return _EnterRecievedAmountCommand;
			}
		}
		private RelayICommand<BestellungPosition> _SetRecievedAllCommand;

		public ICommand SetRecievedAllCommand
		{
			get
			{
				// Cannot run once the full quantity is received, for example with Menge 10 and
				// MengeErhalten 10.
				if (_SetRecievedAllCommand == null)
					_SetRecievedAllCommand = new RelayICommand<BestellungPosition>(p => p != null && p.Kalkulation.Menge != p.MengeErhalten,
						p =>
						{
							SetRecievedAmount(p, p.Kalkulation.Menge);
						});
				return _SetRecievedAllCommand;
			}
		}
		private RelayICommand<BestellungPosition> _SetStorageLocationCommand;

		public ICommand SetStorageLocationCommand
		{
			get
			{
				if (_SetStorageLocationCommand == null)
					_SetStorageLocationCommand = new RelayICommand<BestellungPosition>(
						p => p != null,
						p =>
						{
							// For a partly received position the user must confirm, and any answer
							// other than Yes stops before the database is touched.
							if (p.Kalkulation.Menge != p.MengeErhalten)
							{
								if (MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("notAllItemsReceivedSetStorageLocationQuestion"), AppEx.CurrentAppEx.FindString("interimStorage"), System.Windows.MessageBoxButton.YesNo, null, WindowStartupLocation.CenterOwner, true, false, null, null, null, null, null, null) != System.Windows.MessageBoxResult.Yes)
									return;
							}
							try
							{
								string loca = null;

								// The lambda assigns the current location to loca, and loca then
								// prefills the text input.
								ProgressDialog.Show((dlg, d) =>
								{
									loca = MySqlHandler.SqlExecuteScalar<string>(GetSetStorageLocationSelectCurrentLocationSelectBuilder(p));
								});
								TextEingabe te = new TextEingabe(AppEx.CurrentAppEx.FindString("interimStorage"), false)
								{
									Text = loca
								};
								// Cancelling the input leaves the stored location unchanged.
								if (te.ShowDialog() != true) return;
								loca = te.Text;

								// A single update writes the new location and sets
								// Produktionsstatus to Zwischenlagerung.
								ProgressDialog.Show((dlg, d) =>
								{
									MySqlHandler.SqlExecuteNonQuery(GetSetStorageLocationSetNewLocationUpdateBuilder(loca, p));
								}, true);
							}
							catch (Exception ex)
							{
								// Failures from either query, or from the dialogs between them,
								// are shown to the user instead of being propagated.
								ex.ShowAsErrorMessageBox();
							}
						});
				return _SetStorageLocationCommand;
			}
		}
		/// <summary>
		/// Builds both storage-location queries from an empty BestellungPosition and an empty
		/// location, so they can be produced without any UI.
		/// </summary>
		public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
		{
			return base.GetCommandsForTesting()
				.Add("GetSetStorageLocationSelectCurrentLocationSelectBuilder", GetSetStorageLocationSelectCurrentLocationSelectBuilder(new BestellungPosition()))
				.Add("GetSetStorageLocationSetNewLocationUpdateBuilder", GetSetStorageLocationSetNewLocationUpdateBuilder("", new BestellungPosition()));
		}
		public override void InitForTesting()
		{
			base.InitForTesting();
			// Fills DummyItem with a row fetched for command testing, so later command tests use
			// real column values.
			this.DummyItem.UpdateWWSProperties((IMappableWWSObject)MySqlHandler.SelectSingleForCommandTesting<BestellungPosition>());
		}
		#endregion

		#region methods
		protected override ItemEditResultWithItemCollection<BestellungPosition> CreateNew()
		{

			ArtikelAuswahl auswahl = new ArtikelAuswahl(false,false);
			// Returns null when no article is chosen, so no position is created.
			if (auswahl.ShowDialog() != true) return null;
			var result = new BestellungPosition()
			{
				ArtikelBezeichnung = auswahl.SelectedItem.Bezeichnung,
				ArtikelTeilekennzeichnung = auswahl.SelectedItem.TeilKennzeichnung,
				ArtikelVersorgungsnumer = auswahl.SelectedItem.Versorgungsnummer,
				GuetePruefung = auswahl.SelectedItem.GuetePruefung,
				GutePruefeungKurzbeschreibung = auswahl.SelectedItem.GuetePruefung,
				ArtikelID = auswahl.SelectedItem.ID,
				BestellungID = Bestellung.ID
			};
			result.Position = Items.GetNextPositionNumber(null);
			result.Kalkulation.Menge = 1;

			return result;
		}
		protected override SelectBuilder GetBaseSelectCommand()
		{
			var selectBuilder = base.GetBaseSelectCommand();
			selectBuilder.AddArtikelSelectAndJoin<BestellungPosition>("ArtikelID", "ArtikelBezeichnung", "ArtikelVersorgungsnumer", "ArtikelTeilekennzeichnung",true);
			selectBuilder.AddMengeneinheitSelectAndJoin<BestellungPosition, Calculation>("MengeneinheitID", "MengeneinheitBezeichnung", true);
			// Limits the base select to positions of this Bestellung.
			selectBuilder.Where = FieldValueComparer.FromMappableObject<BestellungPosition>("BestellungID", Operator.Equal, Bestellung.ID, true);
			return selectBuilder;
		}
		protected override void PostUpdate(BestellungPosition oldItem, BestellungPosition newItem, ProgressDialog progress, Dispatcher dispatcher)
		{
			// The linked position's status is updated before the completeness check, which then
			// runs on current data.
			BestellungPositionHelper.UpdateStatusOnAngebotAuftragPosition(newItem, true, progress, dispatcher);
			CheckBestellungsStatusChangeAvalible(newItem, progress, dispatcher);
		}
		protected override ItemEditResult UpdateSelectedItem(ref BestellungPosition item)
		{
			// The edit dialog gets Items and DeleteCommand, so the position can also be deleted
			// from inside it.
			return new BestellungPositionBearbeiten(item, Items, DeleteCommand).ShowDialogDetailedResult();
		}
		#endregion
		#region private methods
		private void CheckBestellungsStatusChangeAvalible(BestellungPosition position, ProgressDialog progress, Dispatcher dispatcher)
		{
			// Asks only when the helper reports that every position has been received.
			if (BestellungPositionHelper.CheckReceivedAllPositions(position))
			{
				string text = AppEx.CurrentAppEx.FindString("orderAllPositionsReceivedSetStatusQuestion");
				string caption = AppEx.CurrentAppEx.FindString("receivedAll");
				// The progress dialog is used as the owner window, so the question appears centred
				// over it.
				Window owner = (Window)progress;
				if (MetroMessageBox.Show(text, caption, System.Windows.MessageBoxButton.YesNo, null, WindowStartupLocation.CenterOwner, true, false, null, null, null, null, null, owner) == MessageBoxResult.Yes)
				{
					// Only the Status property is changed here. Nothing in this method writes it
					// to the database.
					Bestellung.Status = BestellungStatus.LieferungErhalten;
				}
			}
		}
		/// <summary>
		/// Reads ZwischenlagerOrt of the AngebotAuftragPosition whose ID is the position's
		/// AngebotAuftragPositionID.
		/// </summary>
		private SelectBuilder GetSetStorageLocationSelectCurrentLocationSelectBuilder(BestellungPosition bestpos)
		{
			return new SelectBuilder()
			{
				Fields = Field.FromMappableObject<AngebotAuftragPosition>("ZwischenlagerOrt"),
				From = TableName.FromMappableObject<AngebotAuftragPosition>(),
				Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Operator.Equal, bestpos.AngebotAuftragPositionID)
			};
		}
		private UpdateBuilder GetSetStorageLocationSetNewLocationUpdateBuilder(string location, BestellungPosition bestpos)
		{
			var builder = new UpdateBuilder();
			builder.SetList = new KeyValuePairCollection()
			{
				KeyValuePair.FromMappableObject<AngebotAuftragPosition>("ZwischenlagerOrt",location),
				KeyValuePair.FromMappableObject<AngebotAuftragPosition>("Produktionsstatus", AuftragPositonStatus.Zwischenlagerung)
			};
			builder.TableName = TableName.FromMappableObject<AngebotAuftragPosition>();
			builder.Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Operator.Equal, bestpos.AngebotAuftragPositionID);
			return builder;
		}

		private void SetRecievedAmount(BestellungPosition position, int value)
		{
			// Keeps the current value so the in-memory quantity can be restored if any later step
			// throws.
			int oldMengeErhalten = position.MengeErhalten;
			ProgressDialog.Show((dlg, d) =>
			{
				try
				{
					BestellungPositionHelper.SetRecievedAmount(position, value);
					BestellungPositionHelper.UpdateStatusOnAngebotAuftragPosition(position, true, dlg, d);
					CheckBestellungsStatusChangeAvalible(position, dlg, d);
				}
				catch (Exception)
				{
					// Restores the old MengeErhalten and rethrows, which leaves error handling to
					// ProgressDialog.Show.
					position.MengeErhalten = oldMengeErhalten;
					throw;
				}
			}, true);

		}
		#endregion
	}
}
