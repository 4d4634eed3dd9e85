/*
 * CSV import resource dictionary, shared through Instance, with MahApps styling applied before its
 * XAML loads.
 */
namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	// Interaction logic for CSVImportResources.xaml
	partial class CSVImportResources : System.Windows.ResourceDictionary
	{
		public static readonly CSVImportResources Instance = new CSVImportResources();
		public CSVImportResources()
		{
			MahAppsHelper.ApplyMahAppsIfRequiered(this);
			InitializeComponent();
		}
	}
}
