/*
 * A filter that holds one selected item. SelectCommand shows a selection dialog and, on
 * confirmation, stores the dialog's SelectedItem. ClearCommand resets the item to default. Each
 * assignment raises PropertyChanged and then calls the constructor's callback with the new value.
 * The sealed subclass creates the dialog with its parameterless constructor.
 */
using System;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	sealed class ObjectFilter<TItem, TAuswahlDialog> : ObjectFilterBase<TItem, TAuswahlDialog> where TAuswahlDialog : AuswahlDialog<TItem>, new()
	{
		public ObjectFilter(Action<TItem> onItemChangedCallback) : base(onItemChangedCallback)
		{
		}

		protected override TAuswahlDialog GetAuswahlDialogInstance()
		{
			return new TAuswahlDialog();
		}
	}

	abstract class ObjectFilterBase<TItem, TAuswahlDialog> : NotifyBase where TAuswahlDialog : AuswahlDialog<TItem>
	{
		private readonly Action<TItem> onItemChangedCallback;

		public ObjectFilterBase(Action<TItem> onItemChangedCallback)
		{
			// A null callback is rejected up front because the Item setter invokes it on every
			// assignment.
			this.onItemChangedCallback = onItemChangedCallback ?? throw new ArgumentNullException(nameof(onItemChangedCallback));
		}

		public ICommand ClearCommand
		{
			get
			{
				// Clear is enabled only while an item is set; each command is created on first
				// access and cached after that.
				return _ClearCommand ?? (_ClearCommand = new RelayICommand((p) => this.Item != null, (p) => this.Item = default));
			}
		}

		public TItem Item
		{
			get
			{
				return this._Item;
			}
			set
			{
				this._Item = value;
				this.RaisePropertyChanged(nameof(this.Item));

				this.onItemChangedCallback(value);
			}
		}

		public ICommand SelectCommand
		{
			get
			{
				return _SelectCommand ?? (_SelectCommand = new RelayICommand((p) =>
				{
					TAuswahlDialog dialog = GetAuswahlDialogInstance();

					if (dialog.ShowDialog() == true)
					{
						this.Item = dialog.SelectedItem;
					}
				}));
			}
		}

		private RelayICommand _ClearCommand;

		private TItem _Item;

		private RelayICommand _SelectCommand;

		protected abstract TAuswahlDialog GetAuswahlDialogInstance();
	}
}
