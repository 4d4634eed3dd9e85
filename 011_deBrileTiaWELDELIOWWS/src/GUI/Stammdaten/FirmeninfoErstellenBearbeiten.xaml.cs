/*
 * Dialog logic for creating or editing a FirmenInfo through a
 * FirmeninfoErstellenBearbeitenViewModel used as DataContext, with the constructor choosing the
 * title suffix. OK is enabled only while the name text box is non-empty, checked on load and on
 * each text change. Info exposes the view model's Item to the caller afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaktionslogik für FirmeninfoErstellenBearbeiten.xaml
	/// </summary>
	[PermissionAny("editFirmenInfoFelder", "editFirmenInfoTypen")]
	partial class FirmeninfoErstellenBearbeiten
	{
		readonly FirmeninfoErstellenBearbeitenViewModel vModel;

		public FirmeninfoErstellenBearbeiten()
		{
			InitializeComponent();
			vModel = new FirmeninfoErstellenBearbeitenViewModel();
			DataContext = vModel;
			Title += " erstellen";
		}

		public FirmeninfoErstellenBearbeiten(FirmenInfo item)
		{
			InitializeComponent();
			vModel = new FirmeninfoErstellenBearbeitenViewModel(item);
			DataContext = vModel;
			Title += " bearbeiten";
		}

		public FirmenInfo Info
		{
			get { return vModel.Item; }
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Null is fine here because the handler only reads the text box.
			TextBox_TextChanged(this, null);
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			ok.IsEnabled = !string.IsNullOrEmpty(name.Text);
		}
	}
}
