/*
 * Lets the user edit a short text and a long text, and keeps OK enabled only while both fields
 * hold text that is not blank. The constructor uses the localized "feature" string as the title
 * when the settings give no usable title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	internal partial class MerkmalEditDialogWindow
	{
		public MerkmalEditDialogWindow(IDialogSettings dlgSettings)
			: base(dlgSettings)
		{
			this.InitializeComponent();
			if (String.IsNullOrWhiteSpace(dlgSettings.Title))
				Title = ((StringResourceLoaderBase)StringResourceLoader.Instance).FindString("feature");
		}

		public String Kurztext
		{
			get { return this.tbKurztext.Text; }
			set { this.tbKurztext.Text = value; }
		}

		public String Langtext
		{
			get { return this.tbLangtext.Text;}
			set { this.tbLangtext.Text = value; }
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void DialogWindowBase_Loaded(object sender, RoutedEventArgs e)
		{
			// This runs the same check as typing does, so OK starts disabled when a field is
			// blank. The event argument is null, but tb_TextChanged never reads it.
			tb_TextChanged(sender, null);
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void tb_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.ok.IsEnabled = !string.IsNullOrWhiteSpace(this.tbKurztext.Text) && !string.IsNullOrWhiteSpace(this.tbLangtext.Text);
		}
	}
}
