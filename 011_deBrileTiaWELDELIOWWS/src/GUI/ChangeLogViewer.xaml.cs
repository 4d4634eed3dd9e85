using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls;

using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for ChangeLogViewer.xaml
    /// </summary>
    internal partial class ChangeLogViewer : MetroWindow
    {
        public ChangeLogViewer()
        {
            InitializeComponent();

            // A missing or unreadable change-log file shows the exception details instead of
            // failing window construction.
            try
            {
                textBox.Text = File.ReadAllText(App.ChangeLogFileLocation);
            }
            catch(Exception ex)
            {
                textBox.Text = ex.ToDetailedString();
            }
        }
    }
}
