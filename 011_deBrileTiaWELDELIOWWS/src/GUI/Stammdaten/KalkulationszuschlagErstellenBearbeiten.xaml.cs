/*
 * Dialog logic for creating or editing a Kalkulationszuschlag bound directly as DataContext. OK is
 * enabled only while the bezeichnung text box is non-empty, and the caller reads the
 * Kalkulationszuschlag property after the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaction logic for KalkulationszuschlagErstellenBearbeiten.xaml
	/// </summary>
	[Permission("editKalkulationszuschlag")]
	partial class KalkulationszuschlagErstellenBearbeiten
	{
		public KalkulationszuschlagErstellenBearbeiten()
		{
			InitializeComponent();
		}

		public KalkulationszuschlagErstellenBearbeiten(Kalkulationszuschlag kalkulationszuschlag)
		{
			InitializeComponent();
			// Replaces the XAML-provided DataContext, so the getter returns the passed-in object.
			DataContext = kalkulationszuschlag;
		}

		/// <summary>
		/// The as cast yields null instead of throwing if DataContext is any other type.
		/// </summary>
		public Kalkulationszuschlag Kalkulationszuschlag
		{
			// Without a passed-in Kalkulationszuschlag, the XAML gives the dialog a new one.
			get { return DataContext as Kalkulationszuschlag; }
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
			ok.IsEnabled = !string.IsNullOrEmpty(bezeichnung.Text);
		}
	}
}
