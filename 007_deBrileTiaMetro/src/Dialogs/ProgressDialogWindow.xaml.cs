using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für ProgressDialogWindow.xaml
	/// </summary>
	internal partial class ProgressDialogWindow
	{
		private readonly ProgressDialog dialog;

		public ProgressDialogWindow(ProgressDialog dialog)
			: base(dialog)
		{
			this.InitializeComponent();
			this.dialog = dialog;
			this.DataContext = dialog;
			// The work may change the title while it runs.
			this.SetBinding(TitleProperty, new Binding(nameof(ProgressDialog.Title)) { Source = dialog });
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The dialog decides whether the window may close; false keeps it open.
			e.Cancel = !this.dialog.OnWindowClosing();
			base.OnClosing(e);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);
			// The work starts only once the window is visible; a true result closes it again at
			// once.
			if (this.dialog.OnWindowOpened())
			{
				this.Close();
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.dialog.Cancel();
		}
	}
}
