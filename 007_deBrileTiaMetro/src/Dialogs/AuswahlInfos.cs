using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// What a selection dialog shows: the list, its columns and an optional filter.
	/// </summary>
	public interface IAuswahlInfos
	{
		string SelectedValuePath { get; }
		ISearchableItemsList ViewModel { get; }

		IEnumerable<AuswahlBaseColumnInfo> GetColumns();
	}

	public abstract class AuswahlInfos : IAuswahlInfos
	{
		protected AuswahlInfos(ISearchableItemsList viewModel)
		{
			this.ViewModel = viewModel;
		}

		/// <summary>
		/// Path of the value of a selected item, e.g. "ID"; null for the item itself.
		/// </summary>
		public virtual string SelectedValuePath => null;

		public ISearchableItemsList ViewModel { get; }

		public abstract IEnumerable<AuswahlBaseColumnInfo> GetColumns();

		/// <summary>
		/// Element with further filters of the list, shown above it; null for none.
		/// </summary>
		protected internal virtual UIElement GetNewFilterElement() => null;
	}

	/// <summary>
	/// Selection of a list whose items can also be added, changed and deleted, through the
	/// AddCommand, ChangeCommand and DeleteCommand of its view model.
	/// </summary>
	public abstract class ListBearbeitenInfos : AuswahlInfos
	{
		protected ListBearbeitenInfos(ISearchableItemsList viewModel) : base(viewModel)
		{
		}

		/// <summary>
		/// Further buttons shown beside the edit buttons.
		/// </summary>
		public virtual IEnumerable<Button> AdditionnalControls => Enumerable.Empty<Button>();
	}

	/// <summary>
	/// One column of a selection list: its header and the binding or template of its cells.
	/// </summary>
	public class AuswahlBaseColumnInfo
	{
		public AuswahlBaseColumnInfo(string header, string bindingPath) : this(header, new Binding(bindingPath))
		{
		}

		public AuswahlBaseColumnInfo(string header, BindingBase binding)
		{
			this.Header = header;
			this.Binding = binding;
		}

		public AuswahlBaseColumnInfo(string header, DataTemplate cellTemplate)
		{
			this.Header = header;
			this.CellTemplate = cellTemplate;
		}

		public BindingBase Binding { get; }
		public DataTemplate CellTemplate { get; }
		public string Header { get; }

		/// <summary>
		/// Property the column sorts by; by default the path of its binding.
		/// </summary>
		public string SortPropertyName { get; set; }

		internal string ActualSortPropertyName => this.SortPropertyName ?? (this.Binding as Binding)?.Path?.Path;
	}
}
