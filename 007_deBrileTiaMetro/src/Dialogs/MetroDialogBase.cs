/*
 * Abstract base that ties the DialogBase framework to MahApps MetroWindow windows.
 */
using de.BrileTia.UI.Dialogs;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	public abstract class MetroDialogBase : DialogBase<MetroWindow>
	{
		protected MetroDialogBase()
		{
		}
	}
}
