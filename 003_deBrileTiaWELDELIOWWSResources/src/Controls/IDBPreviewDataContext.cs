/*
 * Contract for a preview view model that loads one item by an optional ID and reports when loading
 * is underway.
 */
using System.ComponentModel;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
	public interface IDBPreviewDataContext : INotifyPropertyChanged
	{
		bool IsLoading { get; }
		object Item { get; set; }

		void LoadItem();
		void SetID(long? ID);
	}
}
