using de.BrileTia.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for EditQualityControlTextBox.xaml
    /// </summary>
    partial class EditQualityControlTextBox : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so bindings need no explicit Mode.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(EditQualityControlTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #region Constructors
        public EditQualityControlTextBox()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Properties
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }    
        #endregion

        #region Event Handlers
        /// <summary>
        /// Uses the selected check's Text, or its Bezeichnung when Text is blank.
        /// </summary>
        private void InsertQuallityControl_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new GuetepruefungAuswahl();
            if (dlg.ShowDialog() == true)
            {
                this.InsertText(dlg.SelectedItem.Text, dlg.SelectedItem.Bezeichnung);
            }
        }

        /// <summary>
        /// Inserts only the first argument that is not null or whitespace, then returns, so later
        /// arguments act as fallbacks. ("", "Name") inserts "Name"; two blank arguments insert
        /// nothing.
        /// </summary>
        private void InsertText(params string[] strs)
        {
            foreach (var str in strs)
            {
                if (!string.IsNullOrWhiteSpace(str))
                {
                    // An empty box takes the text as it is; otherwise the text is wrapped in line
                    // breaks so it stands on its own lines at the caret.
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Text = str;
                    }
                    else
                    {
                        var newStr = System.Environment.NewLine + str + System.Environment.NewLine;
                        if (textBox.CaretIndex >= 0)
                        {
                            textBox.Text = textBox.Text.Insert(textBox.CaretIndex, newStr);
                        }
                        else
                        {
                            textBox.Text = textBox.Text + newStr;
                        }
                    }
                    return;
                }
            }
        }

        private void InsertTextBlock_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new TextbausteinAuswahl();
            if(dlg.ShowDialog() == true)
            {
                this.InsertText(dlg.SelectedItem.Text, dlg.SelectedItem.Bezeichnung);
            }
        }
        #endregion
    }
}
