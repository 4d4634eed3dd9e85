using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for LieferscheinBearbeiten.xaml
    /// </summary>
    partial class LieferscheinBearbeiten : MahApps.Metro.Controls.MetroWindow, IWindowCommandReceiver<long>
    {
        private readonly SaveWindowStates windowStatesHandler;

        public LieferscheinBearbeiten()
        {
            InitializeComponent();
            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            // The lambdas read the unsaved-changes flag and the save command from the view model
            // when closing, not when the window is built.
            AskForExit.RegisterAskForExit(this, () => this.vModel.UnsavedChanges, () => this.vModel.SaveCommand);
        }

        /// <summary>
        /// A long sent to this window is used as a database ID search.
        /// </summary>
        bool IWindowCommandReceiver<long>.Handle(long data) => vModel.SetSearchTextDBIDSearch(data);

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Focus goes to the list only while this window is active, so hovering over it from
        /// another window takes no focus.
        /// </summary>
        private void ListBox_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.IsActive)
                this.listBox.Focus();
        }
    }
}
