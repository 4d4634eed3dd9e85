using System;
using System.Threading.Tasks;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs
{
	internal partial class MetroMessageBoxExceptionInfoControl : System.Windows.Controls.UserControl
	{
		public MetroMessageBoxExceptionInfoControl()
		{
			this.InitializeComponent();
		}
	}

	/// <summary>
	/// Helpers that show an exception in a MetroMessageBox.
	/// </summary>
	public static class MetroMessageBoxExtensions
	{
		/// <summary>
		/// Zeigt eine MetroMessageBox auf Basis der Exception an.
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="buttons"></param>
		/// <returns></returns>
		public static MessageBoxResult ShowAsErrorMessageBox(this Exception ex, MessageBoxButton buttons = MessageBoxButton.OK)
		{
			// Always shown without an owner.
			return MetroMessageBox.ShowError(ex, buttons);
		}

		/// <summary>
		/// Zeigt eine MetroMessageBox im Task ContinueWith on Exception an.
		/// </summary>
		/// <param name="task"></param>
		/// <param name="buttons"></param>
		/// <returns></returns>
		public static Task<MessageBoxResult> ShowMessageBoxOnError(this Task task, MessageBoxButton buttons = MessageBoxButton.OK)
		{
			// The continuation runs only when the task faults; otherwise the returned task is
			// cancelled. The box shows the AggregateException, not the inner one, and runs on the
			// default scheduler, not necessarily the UI thread.
			return task.ContinueWith(t =>
			{
				return t.Exception.ShowAsErrorMessageBox(buttons);
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// Shows the question in a message box titled "remove" and returns the answer.
		/// </summary>
		public static MessageBoxResult AskToRemove(this string question, MessageBoxButton button, Window dlg = null)
		{
			return MetroMessageBox.Show(question, de.BrileTia.UI.AppEx.AppFindString("remove"), button, MessageBoxImage.Question, owner: dlg);
		}
	}
}
