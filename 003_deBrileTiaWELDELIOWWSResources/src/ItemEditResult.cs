using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Resources
{
	/// <summary>
	/// Outcome of an edit dialog: whether there is something to write, and what is to follow
	/// (flags). A plain dialog result converts to it, true meaning succeeded.
	/// </summary>
	public class ItemEditResult : IItemEditResult
	{
		public ItemEditResult(bool hasSucceeded, ResultFlags flags = ResultFlags.None)
		{
			this.HasSucceeded = hasSucceeded;
			this.Flags = flags;
		}

		/// <summary>
		/// Succeeded when the dialog was confirmed and its item was changed.
		/// </summary>
		public ItemEditResult(bool? dialogResult, bool unsavedChanges, ResultFlags flags)
			: this(dialogResult == true && unsavedChanges, flags)
		{
		}

		public ResultFlags Flags { get; }

		public bool HasSucceeded { get; }

		public static implicit operator ItemEditResult(bool? dialogResult) => new ItemEditResult(dialogResult == true);
	}

	/// <summary>
	/// Result that carries the edited or created item.
	/// </summary>
	public class ItemEditResult<T> : ItemEditResult, IItemEditResult<T>
	{
		public ItemEditResult(T item, bool hasSucceeded = true, ResultFlags flags = ResultFlags.None)
			: base(hasSucceeded, flags)
		{
			this.Item = item;
		}

		public T Item { get; }
	}

	public class ItemEditResultCollection<T> : List<T> where T : IItemEditResult
	{
		public List<T> GetSucceeded() => this.FindAll(r => r != null && r.HasSucceeded);
	}

	/// <summary>
	/// Results for new items, one succeeded result per item. A single item converts to it; null
	/// gives null, meaning nothing was created.
	/// </summary>
	public class ItemEditResultWithItemCollection<T> : ItemEditResultCollection<ItemEditResult<T>>
	{
		public ItemEditResultWithItemCollection()
		{
		}

		public ItemEditResultWithItemCollection(IEnumerable<T> items)
		{
			foreach (var item in items)
				this.Add(new ItemEditResult<T>(item));
		}

		public static implicit operator ItemEditResultWithItemCollection<T>(T item) => item == null ? null : new ItemEditResultWithItemCollection<T>(new[] { item });
	}

	public static class ItemEditResultExtensions
	{
		/// <summary>
		/// Shows the window as a dialog and returns its detailed result.
		/// </summary>
		public static ItemEditResult ShowDialogDetailedResult<TWindow>(this TWindow window) where TWindow : Window, IHaveItemEditResult
		{
			window.ShowDialog();
			return window.EditResult;
		}
	}
}
