/*
 * Window showing raw query results in a grid view whose columns are rebuilt whenever the view
 * model reports a new set of column names.
 */
using System.Windows;
using de.BrileTia.Core;
using System.Windows.Data;
using System.Windows.Controls;
namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// Interaktionslogik für RawQuery.xaml
    /// </summary>
    partial class RawQuery : MahApps.Metro.Controls.MetroWindow
    {
        public RawQuery()
        {
            InitializeComponent();
        }

        private void vModel_ColumnNamesChanged(RawQueryViewModel source, LSGenericEventArgs<string[]> e)
        {
            // WPF controls may only be changed on their owning thread, so the rebuild runs through
            // the grid's dispatcher.
            this.gridView.Dispatcher.Invoke(() =>
            {
                gridView.Columns.Clear();
                // Old columns are already cleared, so an empty name list leaves the grid without
                // columns.
                if (e.Value.IsEmpty())
                    return;
                for (int i = 0; i < e.Value.Length; i++)
                {
                    // Columns bind by position through an indexer path, e.g. the third name binds
                    // to "[2]".
                    gridView.Columns.Add(new GridViewColumn() { Header = e.Value[i], DisplayMemberBinding = new Binding(string.Format("[{0}]", i)) });
                }
            });
        }

    }
}
