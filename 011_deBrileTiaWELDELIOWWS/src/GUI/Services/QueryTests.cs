/*
 * Runs every test command that CommandTester finds and colours the window by the outcome. On load,
 * a background task collects the commands and binds them to the list on the UI thread. It also
 * starts a run if the window was built with startOnLoad set. Execute disables the button and tests
 * all items in parallel, refreshing the list after each one. Afterwards the UI thread re-enables
 * the button and turns the background green, or sets it to the LightRed resource if any test
 * failed.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Testing;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    [DebugPermission]
    partial class QueryTests : MahApps.Metro.Controls.MetroWindow {
        public QueryTests() : this(false) { }
        public QueryTests(bool startOnLoad) {
            this.InitializeComponent();
            this.startOnLoad = startOnLoad;
        }
        private void Execute_Click(object sender, RoutedEventArgs e) {
            this.execute.IsEnabled = false;
            Task.Run(() => {
                bool failed = false;
                // Parallel.ForEach returns only after every item has run. failed is only ever set
                // to true, so concurrent writes all store the same value.
                Parallel.ForEach(this.itemsList, item => {
                    item.Test();
                    if (!item.Success)
                        failed = true;
                    this.listView.Dispatcher.Invoke(() => {
                        this.listView.Items.Refresh();
                    });
                });
                base.Dispatcher.Invoke(() => {
                    this.execute.IsEnabled = true;
                    if (failed)
                        this.SetResourceReference(BackgroundProperty, "LightRed");
                    else
                        this.Background = Brushes.LightGreen;


                });
            });
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e) {
            Task.Run(() => {
                this.itemsList = new List<ITestCommand>(CommandTester.FindAllTestCommands());
                this.listView.Dispatcher.Invoke(() => {
                    this.listView.ItemsSource = this.itemsList;
                    if (this.startOnLoad) {
                        // This runs inside the dispatcher lambda, so Execute_Click starts on the
                        // UI thread and may touch the button.
                        this.Execute_Click(this, e);
                    }
                });
            });
        }
        private IEnumerable<ITestCommand> itemsList;
        private readonly bool startOnLoad;

    }
}
