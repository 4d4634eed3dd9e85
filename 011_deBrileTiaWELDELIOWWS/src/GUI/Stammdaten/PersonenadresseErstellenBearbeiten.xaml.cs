using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using System;
using System.ComponentModel;
using System.Windows;
using Application = System.Windows.Application;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	/// <summary>
	/// Interaktionslogik für PersonenadresseErstellenBearbeiten.xaml
	/// </summary>
	[Permission("editAddresse")]
	internal partial class PersonenadresseErstellenBearbeiten
	{
		private readonly PersonenadresseErstellenBearbeitenViewModel vModel;

		public PersonenadresseErstellenBearbeiten()
			: this(new PersonenAdresse())
		{
		}

		public PersonenadresseErstellenBearbeiten(PersonenAdresse adr)
		{
			InitializeComponent();
			vModel = new PersonenadresseErstellenBearbeitenViewModel(adr);
			adr.PropertyChanged += this.Adr_PropertyChanged;
			DataContext = vModel;
		}

		public PersonenAdresse Adresse => vModel.Item;

		void Adr_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			void action()
			{
				// Here a non-blank Bezeichnung alone enables OK.
				ok.IsEnabled = !string.IsNullOrWhiteSpace(vModel.Item.Bezeichnung);
			}

			// The event may be raised off the UI thread, and WPF controls may only be touched on
			// their dispatcher thread, so the update is invoked there synchronously.
			if (Dispatcher.CheckAccess())
				action();
			else
				Dispatcher.Invoke((System.Action)action);
		}

		void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
