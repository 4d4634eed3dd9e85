using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaction logic for FirmenInfoFeldBearbeiten.xaml
	/// </summary>
	[Permission("editFirmenInfoFelder")]
	partial class FirmenInfoFeldBearbeiten
	{
		public FirmenInfoFeldBearbeiten()
		{
			InitializeComponent();
		}

		public FirmenInfoFeldBearbeiten(ref FirmenInfoFeld feld)
		{
			InitializeComponent();
			DataContext = feld;
			// In edit mode the name box is locked, so an existing field keeps its name.
			varName.IsEnabled = false;
		}

		public FirmenInfoFeld Feld
		{
			// With the parameterless constructor, DataContext is the new FirmenInfoFeld that the
			// XAML sets. Any other DataContext type makes the cast throw.
			get { return (FirmenInfoFeld)DataContext; }
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			ok.IsEnabled = !string.IsNullOrEmpty(varName.Text);
		}
	}
}
