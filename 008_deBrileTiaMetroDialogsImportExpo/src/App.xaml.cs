namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	// Interaction logic for App.xaml
	internal partial class App : de.BrileTia.UI.AppEx
	{
		/// <summary>
		/// The constructor is private, so only XAML-generated startup code creates the application.
		/// </summary>
		private App()
		{
			InitializeComponent();
		}
	}
}
