using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.UI;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Dialog to select one item, or with multiSelect several, from the list of its
	/// <see cref="AuswahlInfos"/>.
	/// </summary>
	public abstract class AuswahlDialog<T> : MetroDialogBase
	{
		protected AuswahlDialog(string title, bool multiSelect = false, WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, bool saveWindowStates = true)
		{
			this.Title = title;
			this.MultiSelect = multiSelect;
			this.WindowStartupLocation = startupLocation;
			this.SaveWindowStates = saveWindowStates;
		}

		/// <summary>
		/// Command of an add button beside the list; it gets the list's view model. Null shows no
		/// button.
		/// </summary>
		public ICommand AddCommand { get; set; }

		public abstract AuswahlInfos AuswahlInfos { get; }

		public bool MultiSelect { get; }

		/// <summary>
		/// The selected item after the dialog was confirmed, the first one with multiSelect.
		/// </summary>
		public T SelectedItem { get; private set; }

		public T[] SelectedItems { get; private set; } = new T[0];

		/// <summary>
		/// Text shown above the list; null shows none.
		/// </summary>
		public string Description { get; set; }

		protected override bool AllowShow => false;

		protected override bool AllowShowDialog => true;

		public override object[] GetSaveWindowStatesFileNameAttribute() => new object[] { this.GetType().Name };

		/// <summary>
		/// The selected item, or default when the dialog was cancelled.
		/// </summary>
		public T ShowAndGetResult() => this.ShowDialog() == true ? this.SelectedItem : default;

		protected override MetroWindow GetDialogInstance()
		{
			return new AuswahlWindow(this, this.AuswahlInfos, this.MultiSelect, this.AddCommand, this.Description, items =>
			{
				this.SelectedItems = items.Cast<T>().ToArray();
				this.SelectedItem = this.SelectedItems.FirstOrDefault();
			});
		}
	}

	/// <summary>
	/// Selection dialog over given items; the search text is matched by <see cref="Filter"/>.
	/// </summary>
	public abstract class IEnumerableAuswahlDialog<T, TSelectedValue> : AuswahlDialog<T>
	{
		private readonly Infos infos;

		protected IEnumerableAuswahlDialog(IEnumerable<T> items, string title, bool multiSelect, WindowStartupLocation startupLocation, bool saveWindowStates)
			: base(title, multiSelect, startupLocation, saveWindowStates)
		{
			this.infos = new Infos(this, new ItemsList(this, items));
		}

		public override AuswahlInfos AuswahlInfos => this.infos;

		/// <summary>
		/// Path of the selected value; null for the item itself.
		/// </summary>
		protected abstract string SelectedValuePath { get; }

		/// <summary>
		/// Whether the item matches the search text, which is never empty here.
		/// </summary>
		protected abstract bool Filter(T item, string searchText);

		protected abstract IEnumerable<AuswahlBaseColumnInfo> GetColumns();

		private sealed class Infos : AuswahlInfos
		{
			private readonly IEnumerableAuswahlDialog<T, TSelectedValue> dialog;

			public Infos(IEnumerableAuswahlDialog<T, TSelectedValue> dialog, ISearchableItemsList list) : base(list)
			{
				this.dialog = dialog;
			}

			public override string SelectedValuePath => this.dialog.SelectedValuePath;

			public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() => this.dialog.GetColumns();
		}

		private sealed class ItemsList : EnumerableSearchableItemsList<T, TSelectedValue>
		{
			private readonly IEnumerableAuswahlDialog<T, TSelectedValue> dialog;

			public ItemsList(IEnumerableAuswahlDialog<T, TSelectedValue> dialog, IEnumerable<T> items) : base(items)
			{
				this.dialog = dialog;
			}

			protected override bool Filter(T item, string searchText) => string.IsNullOrEmpty(searchText) || this.dialog.Filter(item, searchText);
		}
	}

	/// <summary>
	/// Dialog to add, change and delete the items of a list.
	/// </summary>
	public abstract class ListBearbeitenDialog : MetroDialogBase
	{
		protected ListBearbeitenDialog(string title)
		{
			this.Title = title;
			this.SaveWindowStates = true;
		}

		protected ListBearbeitenDialog(string title, WindowStartupLocation startupLocation, bool saveWindowStates = true) : this(title)
		{
			this.WindowStartupLocation = startupLocation;
			this.SaveWindowStates = saveWindowStates;
		}

		public abstract ListBearbeitenInfos ErstellenBearbeitenInfos { get; }

		protected override bool AllowShow => true;

		protected override bool AllowShowDialog => true;

		public override object[] GetSaveWindowStatesFileNameAttribute() => new object[] { this.GetType().Name };

		protected override MetroWindow GetDialogInstance()
		{
			return new AuswahlWindow(this, this.ErstellenBearbeitenInfos, false, null, null, null);
		}
	}
}
