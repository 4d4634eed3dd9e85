using System;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für AboutDialogWindow.xaml
	/// </summary>
	internal partial class AboutDialogWindow
	{
		public AboutDialogWindow(AboutDialog dialog)
			: base(dialog)
		{
			this.InitializeComponent();
			this.DataContext = dialog;
			if (String.IsNullOrEmpty(this.Title))
			{
				this.Title = dialog.ProjectName;
			}
		}
	}
}
