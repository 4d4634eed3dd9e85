/*
 * View-model contract for a dialog header: search text with its command, a command for selecting
 * an item in the Auswahl dialog, and read-only flags for loading, selection, saved and unsaved
 * state.
 */
using System.ComponentModel;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
	public interface IErstellenBarbeitenDialogHeaderViewModel : INotifyPropertyChanged, IIsLoading
	{
		bool HasSearchText { get; }
		bool IsItemInsertedIntoDatabase { get; }
		bool IsItemSelected { get; }
		ICommand SearchCommand { get; }
		string SearchText { get; set; }
		ICommand SelectItemInAuswahlDialogCommand { get; }
		bool UnsavedChanges { get; }
	}
}
