/*
 * Code-behind for a notes window: Clear empties the notes text box and Close closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interactionlogic for "Note.xaml"
	/// </summary>
	partial class Note
	{
		public Note()
		{
			this.InitializeComponent();
		}

		private void Clear_Click(object sender, RoutedEventArgs e)
		{
			this.notesTextBox.Text = string.Empty;
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
