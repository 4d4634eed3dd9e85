using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaktionslogik für KostenstelleErstellenBearbeiten.xaml
	/// </summary>
	internal partial class KostenstelleErstellenBearbeiten
	{
		/// <param name="isCreate">Ob die Kostenstelle erstellt (<see langword="true" />) oder nur bearbeitet (<see langword="false" />) werden soll</param>
		public KostenstelleErstellenBearbeiten(Kostenstelle kostenstelle, bool isCreate)
		{
			InitializeComponent();
			this.Kostenstelle = kostenstelle;
			Kostenstelle.PropertyChanged += this.Kostenstelle_PropertyChanged;
			// Evaluated once up front because the handler otherwise runs only on later changes;
			// the null event args are never read.
			this.Kostenstelle_PropertyChanged(this, null);
			this.DataContext = kostenstelle;
			if (!isCreate)
				idEditTextBox.IsReadOnly = true;
		}

		public KostenstelleErstellenBearbeiten() : this(new Kostenstelle(), true)
		{
		}

		public KostenstelleErstellenBearbeiten(Kostenstelle kostenstelle) : this(kostenstelle, false)
		{
		}

		public Kostenstelle Kostenstelle { get; }

		void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		void Kostenstelle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// OK needs a positive ID and a Bezeichnung that is not blank, so an ID of 0 or a
			// Bezeichnung of "   " keeps it disabled.
			ok.IsEnabled = Kostenstelle.ID > 0 && !string.IsNullOrWhiteSpace(Kostenstelle.Bezeichnung);
		}

		void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
