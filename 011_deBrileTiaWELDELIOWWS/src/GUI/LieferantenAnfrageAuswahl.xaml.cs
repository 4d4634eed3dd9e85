using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Markup;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interaktionslogik für LieferantenAnfrageAuswahl.xaml
	/// </summary>
	internal partial class LieferantenAnfrageAuswahl : MetroWindow
	{

		#region Felder
		/// <summary>
		/// Holds the dialog's list of supplier inquiries and its selection.
		/// </summary>
		private readonly LieferantenanfrageListEditViewModel vModel;
		#endregion

		#region Konstruktoren
		public LieferantenAnfrageAuswahl(AngebotAuftragPosition aap)
		{
			InitializeComponent();
			vModel = new LieferantenanfrageListEditViewModel(aap, null);
			DataContext = vModel;
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Read by the caller after ShowDialog returns true.
		/// </summary>
		public Lieferantenanfrage SelectedItem
		{
			get
			{
				return vModel.SelectedItem;
			}
		}
		#endregion
		
		#region Events
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// OK starts disabled in the XAML and is enabled only while the list has a selection.
			ok.IsEnabled = listView.SelectedItem != null;
		}

		private void Ok_click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
		#endregion
	}
}
