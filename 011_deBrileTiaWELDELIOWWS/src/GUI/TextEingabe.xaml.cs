using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [NoWindowStateSave]
    internal partial class TextEingabe : MahApps.Metro.Controls.MetroWindow
    {
        public TextEingabe(string title, bool isLongText = false)
        {
            InitializeComponent();

            Title = title;

            // Return and Tab go into the text. Manual sizing replaces the XAML height-to-content,
            // so the fixed Height applies and the window can be resized.
            if (isLongText)
            {
                text.AcceptsReturn = true;
                text.AcceptsTab = true;
                SizeToContent = SizeToContent.Manual;
                ResizeMode = ResizeMode.CanResize;
                Height = 400;
                MinHeight = 200;
            }
        }

        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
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
            // OK starts disabled in XAML. Setting Text also raises this event, so preset text
            // enables OK.
            ok.IsEnabled = !string.IsNullOrWhiteSpace(text.Text);
        }
    }

    /// <summary>
    /// Asks for a text in a <see cref="TextEingabe"/> window.
    /// </summary>
    internal static class TextEingabeDialog
    {
        /// <summary>
        /// The entered text after OK, null when the window was cancelled.
        /// </summary>
        public static string Show(string title, bool isLongText)
        {
            var dlg = new TextEingabe(title, isLongText);
            return dlg.ShowDialog() == true ? dlg.Text : null;
        }
    }
}
