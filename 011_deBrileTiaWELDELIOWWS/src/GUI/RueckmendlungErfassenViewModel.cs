/*
 * Lists supplier inquiries for entering supplier feedback. Each row is joined with its offer/order
 * position, article, calculation, supplier, offer and order. The base select, extra WHERE
 * conditions and default sort order are supplied through three overrides. Every filter property
 * (date range, supplier, offer, order, only-without-feedback) sets Items to null when it changes,
 * and GetAdditionalSelectWhere reads those filters together with SearchText.
 * EnterSupplierOfferCommand edits a clone of one row in a dialog, saves it in a transaction, and
 * then copies the saved values back onto the row.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System;
using System.Windows;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class RueckmendlungErfassenViewModel : ListViewModelBase<RueckmendlungErfassenItem, long>
	{
		/// <summary>
		/// Created lazily on first read. The default range starts one year before today's date at
		/// midnight and has no end. The callback given as the last constructor argument sets Items
		/// to null whenever the range changes.
		/// </summary>
		private DateTimeEmptyRange _AnfrageDatumFilter = null;
		public DateTimeEmptyRange AnfrageDatumFilter
		{
			get
			{
				return this._AnfrageDatumFilter ?? (this._AnfrageDatumFilter = new DateTimeEmptyRange(DateTime.Now.Date.AddYears(-1), null, true, (s, e) =>
				{
					this.Items = null;
				}));
			}
		}

		private Angebot _AngebotFilter = null;
		public Angebot AngebotFilter
		{
			get
			{
				return this._AngebotFilter;
			}
			set
			{
				// Notifies first and then clears Items, so a new offer restricts the list. The
				// supplier and order setters follow the same order.
				this._AngebotFilter = value;
				base.RaisePropertyChanged(nameof(AngebotFilter));
				this.Items = null;
			}
		}

		private Auftrag _AuftragFilter = null;
		public Auftrag AuftragFilter
		{
			get
			{
				return this._AuftragFilter;
			}
			set
			{
				this._AuftragFilter = value;
				base.RaisePropertyChanged(nameof(AuftragFilter));
				this.Items = null;
			}
		}

		private RelayICommand _ClearAssignmentFilterCommand = null;
		public ICommand ClearAssignmentFilterCommand
		{
			get
			{
				// Can run only while an order filter is set. Clearing goes through the property
				// setter, so the change notification and the Items reset both happen.
				return this._ClearAssignmentFilterCommand ?? (this._ClearAssignmentFilterCommand = new RelayICommand(p => this.AuftragFilter != null, p =>
				{
					this.AuftragFilter = null;
				}));
			}
		}

		private RelayICommand _ClearOfferFilterCommand = null;
		public ICommand ClearOfferFilterCommand
		{
			get
			{
				return this._ClearOfferFilterCommand ?? (this._ClearOfferFilterCommand = new RelayICommand(p => this.AngebotFilter != null, p =>
				{
					this.AngebotFilter = null;
				}));
			}
		}

		private RelayICommand _ClearSupplierFilterCommand = null;
		public ICommand ClearSupplierFilterCommand
		{
			get
			{
				return this._ClearSupplierFilterCommand ?? (this._ClearSupplierFilterCommand = new RelayICommand(p => this.LieferantFilter != null, p =>
				{
					this.LieferantFilter = null;
				}));
			}
		}

		private RelayICommand<RueckmendlungErfassenItem> _EnterSupplierOfferCommand = null;
		[Obsolete("UpdateKalkulation nicht implementiert!")]
		public ICommand EnterSupplierOfferCommand
		{
			get
			{
				return this._EnterSupplierOfferCommand ?? (this._EnterSupplierOfferCommand = new RelayICommand<RueckmendlungErfassenItem>(p => p != null, p =>
				{
					// The dialog works on a clone, so the list row stays unchanged if the dialog
					// is cancelled or the position is missing.
					var copy = p.Clone<RueckmendlungErfassenItem>();
					AngebotAuftragPosition pos = null;
					// Loads the position by the clone's position ID, with its calculation joined,
					// while a progress dialog is shown. The result reaches the outer variable
					// through the closure.
					ProgressDialog.Show((dlg, d) =>
					{
						pos = ConnectionHandler.SqlExecuteMapSingle<AngebotAuftragPosition>(new SelectBuilder()
						{
							Fields = TableName.FromMappableObject<AngebotAuftragPosition>(),
							From = TableName.FromMappableObject<AngebotAuftragPosition>(),
							Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>("ID", Operator.Equal, copy.AngebotAuftragPositionsID)
						}.AddKalkulationSelectAndJoin<AngebotAuftragPosition>());
					});
					// No position with that ID means the command ends silently without opening the
					// editor.
					if (pos == null)
					{
						return;
					}
					// The dialog receives both the clone and the loaded position. Only the clone
					// is written back later.
					LieferantenAnfrageBearbeiten dlgAnfrage = new LieferantenAnfrageBearbeiten(copy, true, pos, AppEx.AppFindString("enterSupplierFeedback"), false);
					if (dlgAnfrage.ShowDialog() == true)
					{
						ProgressDialog.Show((dlg, d) =>
						{
							//Berechnungen updaten
							ConnectionHandler.SqlUseTransaction((transaction) =>
							{
								// The calculation is written before the inquiry row, inside the
								// same transaction, so a failure leaves neither change committed.
								copy.InsertOrUpdateCalculationInDB(transaction);
								//Lieferantenanfrage updaten
								transaction.ExecuteNonQuery(copy.ToUpdateBuilder(false));
							});
							//Objekt updaten
							p.UpdateWWSProperties(copy);
							// Counts the inquiries for this position that are still open, meaning
							// every status except RueckmeldungMitAbsageErhalten and RueckmeldungMitAngebotErhalten. It runs after the
							// transaction has committed, so the inquiry just saved is already
							// counted with its new status.
							long n = ConnectionHandler.SqlExecuteScalar<long>(new SelectBuilder()
							{
								Fields = Count.All,
								From = TableName.FromMappableObject<Lieferantenanfrage>(),
								Where =
									new AndWhere
									{
									FieldValueComparer.FromMappableObject<Lieferantenanfrage>("AngebotAuftragPositionsID", Operator.Equal, p.AngebotAuftragPositionsID),
									FieldValueComparer.FromMappableObject<Lieferantenanfrage>("Status", Operator.NotEqual, LieferantenanfrageStatus.RueckmeldungMitAbsageErhalten),
									FieldValueComparer.FromMappableObject<Lieferantenanfrage>("Status", Operator.NotEqual, LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten),
									}
							});
							// Zero means every inquiry for this position now has one of the two
							// feedback statuses. The notice is shown with the progress dialog as
							// its owner.
							if (n == 0)
							{
								MetroMessageBox.Show(AppEx.AppFindString("allSupplierInquiriesEnteredForPositionXOnComissionY", p.ArtikelBezeichnung, p.Kommissionsnummer), AppEx.AppFindString("supplierInquirie"), MessageBoxButton.OK, MessageBoxImage.Asterisk, WindowStartupLocation.CenterOwner, true, false, null, null, null, null, null, dlg);
							}
						});
					}
				}));
			}
		}

		private Lieferant _LieferantFilter = null;
		public Lieferant LieferantFilter
		{
			get
			{
				return this._LieferantFilter;
			}
			set
			{
				this._LieferantFilter = value;
				base.RaisePropertyChanged(nameof(LieferantFilter));
				this.Items = null;
			}
		}

		/// <summary>
		/// Starts as true, so at first only inquiries without feedback are listed.
		/// </summary>
		private bool _OnlyWithoutFeedbackFilter = true;
		public bool OnlyWithoutFeedbackFilter
		{
			get
			{
				return this._OnlyWithoutFeedbackFilter;
			}
			set
			{
				this._OnlyWithoutFeedbackFilter = value;
				base.RaisePropertyChanged(nameof(OnlyWithoutFeedbackFilter));
				this.Items = null;
			}
		}

		private SelectCommand<Auftrag, AuftragAuswahl> _SelectAssignmentFilterCommand = null;
		public ICommand SelectAssignmentFilterCommand
		{
			get
			{
				// The selection callback assigns through the AuftragFilter setter, so picking an
				// order clears Items just like setting the filter directly.
				return this._SelectAssignmentFilterCommand ?? (this._SelectAssignmentFilterCommand = new SelectCommand<Auftrag, AuftragAuswahl>(a => this.AuftragFilter = a));
			}
		}

		private SelectCommand<Angebot, AngebotAuswahl> _SelectOfferFilterCommand = null;
		public ICommand SelectOfferFilterCommand
		{
			get
			{
				return this._SelectOfferFilterCommand ?? (this._SelectOfferFilterCommand = new SelectCommand<Angebot, AngebotAuswahl>(a => this.AngebotFilter = a));
			}
		}

		private SelectCommand<Lieferant, LieferantAuswahl> _SelectSupplierFilterCommand = null;
		public ICommand SelectSupplierFilterCommand
		{
			get
			{
				return this._SelectSupplierFilterCommand ?? (this._SelectSupplierFilterCommand = new SelectCommand<Lieferant, LieferantAuswahl>(l => this.LieferantFilter = l));
			}
		}

		/// <summary>
		/// Combines all conditions with AND. A row must match the search text in at least one
		/// column and every filter that is set.
		/// </summary>
		protected override IWhereBuilder GetAdditionalSelectWhere()
		{
			AndWhere A = new AndWhere();
			// Blank or whitespace-only search text adds no condition. Otherwise the text is
			// matched with LIKE against the offer number, order number, supplier name, and the
			// article's description, supply number and part marking.
			if (!string.IsNullOrWhiteSpace(this.SearchText))
			{
				A.Add(new OrWhere
				{
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Angebot>(nameof(Angebot.AngebotAuftragNummer), this.SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Auftrag>(nameof(Auftrag.AngebotAuftragNummer), this.SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Lieferant>(nameof(Lieferant.Name), this.SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Artikel>(nameof(Artikel.Bezeichnung), this.SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Artikel>(nameof(Artikel.Versorgungsnummer), this.SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Artikel>(nameof(Artikel.TeilKennzeichnung), this.SearchText),
				});
			}

			if (this.LieferantFilter != null)
			{
				A.Add(FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.LieferantID), Operator.Equal, this.LieferantFilter.ID));
			}
			if (this.AngebotFilter != null)
			{
				A.Add(FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AngebotID), Operator.Equal, this.AngebotFilter.ID));
			}
			if (this.AuftragFilter != null)
			{
				A.Add(FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID), Operator.Equal, this.AuftragFilter.ID));
			}
			// The date condition is always added, because the range property is never null once it
			// is read.
			A.Add(this.AnfrageDatumFilter.GetWhereFromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.AnfrageDatum)));
			if (this.OnlyWithoutFeedbackFilter)
			{
				// Excludes the same two feedback statuses that the command uses when it counts
				// open inquiries. Clearing the flag therefore also shows inquiries that already
				// have an answer.
				A.Add(FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.Status), Operator.NotEqual, LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten));
				A.Add(FieldValueComparer.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.Status), Operator.NotEqual, LieferantenanfrageStatus.RueckmeldungMitAbsageErhalten));
			}
			return A;
		}

		protected override SelectBuilder GetBaseSelectCommand()
		{
			// Selects all Lieferantenanfrage columns. Kommissionsnummer is filled with the order
			// number, or with the offer number when the order number is null. The inquiry is
			// left-joined to its position, so an inquiry without a position still produces a row.
			var sb = new SelectBuilder()
			{
				Fields =
				new FieldCollection
				{
					TableName.FromMappableObject<Lieferantenanfrage>(),
					new IfNull
					{
						Field = Field.FromMappableObject<Auftrag>(nameof(Auftrag.AngebotAuftragNummer)),
						AltenativeValue = Field.FromMappableObject<Angebot>(nameof(Angebot.AngebotAuftragNummer)),
						Alias = Core.Mapper.MappableObject.GetFieldByPropertyName<RueckmendlungErfassenItem>(nameof(RueckmendlungErfassenItem.Kommissionsnummer))
					},
				},
				From = JoinBuilder.FromMappableRelation<Lieferantenanfrage, AngebotAuftragPosition>(Join.Left)
			};
			// Joins the article through the position's ArtikelID column.
			sb.AddArtikelSelectAndJoin<RueckmendlungErfassenItem, AngebotAuftragPosition>("ArtikelID", false);
			sb.AddKalkulationSelectAndJoin<Lieferantenanfrage>();
			// The supplier name is mapped onto LieferantName. The supplier's Name column is also
			// what the search and the sort order use.
			sb.AddLieferantSelectAndJoin<Lieferantenanfrage>("LieferantID", nameof(RueckmendlungErfassenItem.LieferantName), false);
			// Both the offer and the order are joined, because the Kommissionsnummer fallback and
			// the search text refer to columns of each.
			sb.AddAngebotAuftragJoin<Angebot, AngebotAuftragPosition>(true);
			sb.AddAngebotAuftragJoin<Auftrag, AngebotAuftragPosition>(true);
			return sb;
		}

		protected override IOrderByBuilder GetDefaultOrderBy()
		{
			OrderByCollecion c = new OrderByCollecion();
			// Sorting by position ID, descending, keeps all inquiries for one position together.
			// Within a position, rows are then ordered by supplier name.
			c.Add(OrderBy.FromMappableObject<Lieferantenanfrage>(nameof(Lieferantenanfrage.AngebotAuftragPositionsID), SortDirection.Descending));
			c.Add(OrderBy.FromMappableObject<Lieferant>(nameof(Lieferant.Name)));
			return c;
		}
	}
}
