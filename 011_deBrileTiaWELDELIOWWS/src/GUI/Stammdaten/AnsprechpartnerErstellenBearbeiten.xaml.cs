/*
 * Dialog logic for creating or editing an Ansprechpartner, bound directly as DataContext. The OK
 * button is enabled only while Bezeichnung is not blank, rechecked on each PropertyChanged of that
 * object; the caller reads Telefonnummer after the dialog closes.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaktionslogik für AnsprechpartnerErstellenBearbeiten.xaml
	/// </summary>
	[Permission("editContactPerson")]
	partial class AnsprechpartnerErstellenBearbeiten
	{
		public AnsprechpartnerErstellenBearbeiten() : this(new Objects.Ansprechpartner())
		{
		}

		public AnsprechpartnerErstellenBearbeiten(Objects.Ansprechpartner nummer)
		{
			InitializeComponent();

			Telefonnummer = nummer;
			Telefonnummer.PropertyChanged += VModel_PropertyChanged;
			// Runs the check once so OK starts in the right state; null is fine because the
			// handler ignores its arguments.
			VModel_PropertyChanged(this, null);
			DataContext = Telefonnummer;
		}

		public Objects.Ansprechpartner Telefonnummer { get; }

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void VModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			ok.IsEnabled = !string.IsNullOrWhiteSpace(Telefonnummer.Bezeichnung);
		}
	}
}
