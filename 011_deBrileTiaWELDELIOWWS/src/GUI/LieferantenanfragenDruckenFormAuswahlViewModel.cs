/*
 * View model for choosing which supplier requests and which of their positions get printed, and
 * with which print forms. It works on the list of LieferantenAnfragePrintInfo items it is given.
 * Commands switch IncludeInPrint on suppliers or positions, one at a time or in bulk. Setting
 * SelectedItem opens a flyout for that supplier, and the position commands act on that selected
 * supplier. ChangePrintFormsCommand lets the user pick different forms and then reloads the print
 * data for them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LieferantenanfragenDruckenFormAuswahlViewModel : EnumerableSearchableItemsList<LieferantenAnfragePrintInfo, long>
    {
        public LieferantenanfragenDruckenFormAuswahlViewModel(IEnumerable<LieferantenAnfragePrintInfo> items)
            : base(items) { }

		public bool ShowInSingleDocument { get => this._ShowInSingleDocument; set { this._ShowInSingleDocument = value; this.RaisePropertyChanged(nameof(ShowInSingleDocument)); } }
		
		RelayICommand<LieferantenAnfragePrintInfo> _SelectAllPositionsCommand;
		/// <summary>
		/// Can run only for a supplier that has at least one position. Every position is marked for
		/// printing, and the change happens inside the supplier's BeginInit scope, which ends when
		/// the using block disposes it.
		/// </summary>
		public ICommand SelectAllPositionsCommand => this._SelectAllPositionsCommand ??= new(p => (p != null) && (p.CountOfPositions > 0), p =>
		{
			using (p.BeginInit())
				IncludeInPrintHelper.SetIncludeInPrint(p.Positions, true);
        });

		RelayICommand _SelectAllSuppliersAndPositionsCommand;
		/// <summary>
		/// Has no can-execute check. It marks every position of every supplier in Items for
		/// printing, each supplier within its own BeginInit scope.
		/// </summary>
		public ICommand SelectAllSuppliersAndPositionsCommand => this._SelectAllSuppliersAndPositionsCommand ??= new(p => {
			foreach (var supplier in this.Items)
				using (supplier.BeginInit())
					IncludeInPrintHelper.SetIncludeInPrint(supplier.Positions, true);
		});

		RelayICommand<bool> _SetAllIncludeSupplierInPrintCommand;
		/// <summary>
		/// Sets the supplier entries themselves, not their positions, to the given flag.
		/// </summary>
		public ICommand SetAllIncludeSupplierInPrintCommand => this._SetAllIncludeSupplierInPrintCommand ??= new(p => this.Items != null, p => IncludeInPrintHelper.SetIncludeInPrint(this.Items, p));

		private RelayICommand<System.Nullable<bool>> _SetAllIncludePositionsInPrintCommand;
		/// <summary>
		/// A true or false parameter sets every position of the selected supplier to that value.
		/// Null marks only positions not yet printed: positions whose WasPrinted values are true
		/// and false end up with IncludeInPrint false and true.
		/// </summary>
		public ICommand SetAllIncludePositionsInPrintCommand => this._SetAllIncludePositionsInPrintCommand ??= new(p => (this.SelectedItem != null) && (this.SelectedItem.Positions != null) && this.SelectedItem.CountOfPositions > 0, p =>
		{
			using (this.SelectedItem.BeginInit())
			{
				if (p.HasValue)
				{
					IncludeInPrintHelper.SetIncludeInPrint(this.SelectedItem.Positions, p.Value);
				}
				else
					foreach (var pos in this.SelectedItem.Positions)
						pos.IncludeInPrint = !pos.WasPrinted;
			}
		});

		bool _IsFlyoutOpen;
		public bool IsFlyoutOpen { get => this._IsFlyoutOpen; set { this._IsFlyoutOpen = value; this.RaisePropertyChanged(nameof(IsFlyoutOpen)); } }

		private RelayICommand<LieferantenAnfragePrintInfo> _SetSelectedItemCommand;
		public ICommand SetSelectedItemCommand => this._SetSelectedItemCommand ??= new(p => p != null, p => { this.SelectedItem = p; });

		private RelayICommand<LieferantenAnfragePrintInfo> _ChangePrintFormsCommand;
		public ICommand ChangePrintFormsCommand => this._ChangePrintFormsCommand ??= new(p => p != null, p =>
		{
			// The forms are cloned so that edits made in the dialog stay off the item if the
			// dialog is cancelled.
			var newSelectedForms = p.SelectedPrintForms.Clone();
			var wdw = new DruckDatenWahl(p.Lieferantenanfage.Name, newSelectedForms);
			if (wdw.ShowDialog() == true)
			{
				ProgressDialog.Show((dlg, d) =>
				{
					dlg.Title = CurrentAppEx.FindString("loadingPrintForms");

					// The print streams are loaded before SelectedPrintForms is replaced, so the
					// new forms are assigned only after their data has loaded without an
					// exception.
					p.PrintStreamInfo = PrintFormHelper.LoadDruckFormularsIntoPrintInfo(newSelectedForms);
					p.SelectedPrintForms = newSelectedForms;
				});
			}
		});

		override public LieferantenAnfragePrintInfo SelectedItem
		{
			get => base.SelectedItem;
			set
			{ 
				base.SelectedItem = value;
				// Selecting a supplier opens the flyout, and clearing the selection closes it.
				this.IsFlyoutOpen = value != null;
			}
		}
		/// <summary>
		/// Defaults to true, so a single document is preselected.
		/// </summary>
		bool _ShowInSingleDocument = true;

		RelayICommand<IIncludeInPrint> _IncludeInPrintCommand;
		public ICommand IncludeInPrintCommand => this._IncludeInPrintCommand ??= new(p => p != null, p =>
		{
			p.IncludeInPrint = !p.IncludeInPrint;
		});
	}
}
