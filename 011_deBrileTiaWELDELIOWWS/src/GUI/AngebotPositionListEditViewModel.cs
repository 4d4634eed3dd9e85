/*
 * View model for the position list of an offer (Angebot), built on the shared offer/order position
 * list base. It adds a command that flips the order-received flag on a position, and optionally on
 * its child positions, writing each change straight to the database under a progress dialog. The
 * base add, update and failed-update hooks are overridden to insert a default supplier request and
 * to ask the user whether the offer's status should move to AnfragenErstellt or AngebotAngenommen.
 * ParentViewModel is used only to run its SaveCommand after such a status change.
 */
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	internal class AngebotPositionListEditViewModel : AngebotAuftragPositionListEditViewModel<Angebot>
	{
		/// <summary>
		/// Backing field for SwitchReceivedOrderCommand, created on first access to the property.
		/// </summary>
		private RelayICommand<AngebotAuftragPosition> _SwitchRecievedOrderCommand;

		public AngebotPositionListEditViewModel(Angebot angebot, AngebotErstellenBearbeitenViewModel parentViewModel) : base(angebot)
		{
			this.ParentViewModel = parentViewModel;
		}

		/// <summary>
		/// Uses an empty Angebot and no parent view model, so ParentViewModel is null and the save
		/// after a status change is skipped by the null-conditional calls.
		/// </summary>
		public AngebotPositionListEditViewModel() : this(new Angebot(), null)
		{
		}

		#region Properties

		/// <summary>
		/// Column name the base uses to link positions to their offer.
		/// </summary>
		public override string ParentIdPropertyName
		{
			get { return "AngebotID"; }
		}

		public AngebotErstellenBearbeitenViewModel ParentViewModel { get; }

		#endregion Properties

		#region Commands

		public System.Windows.Input.ICommand SwitchReceivedOrderCommand
		{
			get
			{
				if (this._SwitchRecievedOrderCommand == null)
				{
					// Runs when either a command parameter or a selection exists; a given
					// parameter wins over the selected item.
					this._SwitchRecievedOrderCommand = new RelayICommand<AngebotAuftragPosition>(p => this.SelectedItem != null || p != null, p =>
					{
						var position = p ?? this.SelectedItem;
						// The target value comes from the main position alone and is applied to
						// every child too, so children end up matching it rather than each
						// flipping. Example: parent false and child true both become true.
						var setRetrieved = !position.AuftragErhalten;
						var posses = new List<AngebotAuftragPosition> { position };

						var childs = new List<AngebotAuftragPosition>(this.Items.GetChildPositions(position));
						// Only a top-level position with children asks about them; answering No
						// changes just the position itself.
						if (!position.IsUnterposition && childs.Count > 0)
						{
							var result = MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("changeReceivedOrderOnChildPositionsQuestion"),
								AppEx.CurrentAppEx.FindString("modify"), System.Windows.MessageBoxButton.YesNo, null);
							if (result == System.Windows.MessageBoxResult.Yes)
							{
								posses.AddRange(childs);
							}
						}

						// Each position is written with its own UPDATE; Max equals the count, so
						// the bar is full after the last one.
						ProgressDialog.Show(
							(dlg, d) =>
							{
								dlg.Title = AppEx.CurrentAppEx.FindString("modify");
								dlg.Max = posses.Count;

								for (int cp = 0; cp < posses.Count; cp++)
								{
									dlg.Increment();
									this.SetReceivedOrder(posses[cp], setRetrieved);
								}
							}, true);

						// Checks only the main position, with writeChange true, so accepting the
						// new status also saves the offer; a null oldItem skips the check on the
						// previous state.
						this.AskUpdateParentStatusToReceivedOrder(null, position, true, null, null);
					});
				}
				return this._SwitchRecievedOrderCommand;
			}
		}

		#endregion Commands

		public void AskUpdateParentStatusToReceivedOrder(AngebotAuftragPosition oldItem, AngebotAuftragPosition newItem, bool writeChange, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
		{
			// Once the offer is AngebotAngenommen no prompt is shown, and the status is never moved back
			// when an order is unmarked.
			if (this.ParentItem.Status == AngebotStatus.AngebotAngenommen)
			{
				return;
			}
			// Only a change from not received to received leads to the prompt.
			if (oldItem != null && oldItem.AuftragErhalten)
			{
				return;
			}
			if (!newItem.AuftragErhalten)
			{
				return;
			}

			var result =
					MetroMessageBox.Show(
							AppEx.AppFindString("changeStatusOnXFromYToZQuestion", AppEx.AppFindString("offer"),
									this.ParentItem.Status.GetDescription(),
									AngebotStatus.AngebotAngenommen.GetDescription()),
							AppEx.AppFindString("offer"), System.Windows.MessageBoxButton.YesNo,
							System.Windows.MessageBoxImage.Question, owner: progress?.Window);

			if (result != System.Windows.MessageBoxResult.Yes)
			{
				return;
			}

			this.ParentItem.Status = AngebotStatus.AngebotAngenommen;

			// PostUpdate passes false, leaving the new status unsaved in ParentItem; the toggle
			// command passes true.
			if (writeChange)
			{
				this.ParentViewModel?.SaveCommand?.ExecuteIfEnabled();
			}
		}

		protected override AngebotAuftragPosition CreatePositionFromArtikel(Artikel artikel,
			AngebotAuftragPosition parent, IEnumerable<int> reservedPositionNumbers)
		{
			// The base builds the position; the validity date and offer ID come from the offer,
			// and the supplier name and quality check come from the article.
			var newPosition = base.CreatePositionFromArtikel(artikel, parent, reservedPositionNumbers);

			newPosition.GueltigBis = this.ParentItem.GueltigBis;
			newPosition.AngebotID = this.ParentItem.ID;

			newPosition.LieferantName = artikel.StandartLieferantName;
			newPosition.GuetePruefung = artikel.GuetePruefung;
			return newPosition;
		}

		protected override void PostAdd(ArtikelPositionItemEditResult<AngebotAuftragPosition> t, ProgressDialog dialog,
			System.Windows.Threading.Dispatcher dispatcher)
		{
			// The supplier request is inserted before the base PostAdd runs; positions without a
			// supplier get none.
			this.CreateDefaultLieferantenanfrage(t.Item);
			base.PostAdd(t, dialog, dispatcher);
		}

		protected override void PostUpdate(AngebotAuftragPosition oldItem, AngebotAuftragPosition newItem,
			ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
		{
			// Both prompts can appear for one update: first the supplier-request one, then the
			// order-received one.
			this.AskUpdateParentStatusToCreatedSupplierRequests(newItem, progress, dispatcher);
			this.AskUpdateParentStatusToReceivedOrder(oldItem, newItem, false, progress, dispatcher);
		}

		protected override void PostUpdateFailed(AngebotAuftragPosition oldItem, AngebotAuftragPosition newItem)
		{
			base.PostUpdateFailed(oldItem, newItem);
			// When the flag differed, the prompt is asked again for the old item; the flag from
			// newItem is then copied onto oldItem in every case.
			if (oldItem.LieferantenanfragenGestellt != newItem.LieferantenanfragenGestellt)
			{
				this.AskUpdateParentStatusToCreatedSupplierRequests(oldItem, null, null);
			}
			oldItem.LieferantenanfragenGestellt = newItem.LieferantenanfragenGestellt;
		}

		protected override ItemEditResult UpdateSelectedItem(ref AngebotAuftragPosition item, bool showKalkulationOnOpen)
		{
			// Opens the edit dialog with the offer, the delete command and the item list, and
			// returns its detailed result.
			return
					new AngebotPositionBearbeiten(this.ParentItem, item, this.DeleteCommand, this.Items,
							showKalkulationOnOpen).
							ShowDialogDetailedResult();
		}

		private void AskUpdateParentStatusToCreatedSupplierRequests(AngebotAuftragPosition item, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
		{
			// Only an offer still in Erstellt is moved to AnfragenErstellt; later statuses are left alone.
			if (!item.LieferantenanfragenGestellt || this.ParentItem.Status != AngebotStatus.Erstellt)
			{
				return;
			}
			var result =
							MetroMessageBox.Show(
									AppEx.CurrentAppEx.FindString("changeStatusOnXFromYToZQuestion", AppEx.AppFindString("offer"),
											this.ParentItem.Status.GetDescription(), AngebotStatus.AnfragenErstellt.GetDescription()),
									AppEx.CurrentAppEx.FindString("take"), System.Windows.MessageBoxButton.YesNo, owner: progress?.Window);

			if (result == System.Windows.MessageBoxResult.Yes)
			{
				this.ParentItem.Status = AngebotStatus.AnfragenErstellt;
			}
		}

		private void CreateDefaultLieferantenanfrage(AngebotAuftragPosition position)
		{
			if (position.Lieferant == null)
			{
				return;
			}

			// The request is linked by position ID and supplier ID and starts as
			// KeineRueckmeldungErhalten.
			var lieferantenanfrage = new Lieferantenanfrage() { AngebotAuftragPositionsID = position.ID, LieferantID = position.Lieferant.Value, Status = LieferantenanfrageStatus.KeineRueckmeldungErhalten };

			ConnectionHandler.SqlExecuteNonQuery(lieferantenanfrage.ToInsertBuilder());
		}

		private void SetReceivedOrder(AngebotAuftragPosition position, bool value)
		{
			// Only the AuftragErhalten column of the row with this position's ID is updated; the
			// in-memory flag is set afterwards, so it stays unchanged if the statement throws.
			ConnectionHandler.SqlExecuteNonQuery(new Data.SQL.Builder.UpdateBuilder()
			{
				TableName = Data.SQL.Builder.TableName.FromMappableObject<AngebotAuftragPosition>(),
				SetList = Data.SQL.Builder.KeyValuePair.FromMappableObject<AngebotAuftragPosition>("AuftragErhalten", value),
				Where = Data.SQL.Builder.FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Data.SQL.Builder.Operator.Equal, position.ID)
			});
			position.AuftragErhalten = value;
		}
	}
}
