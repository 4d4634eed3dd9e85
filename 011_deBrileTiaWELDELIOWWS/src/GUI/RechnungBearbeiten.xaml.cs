/*
 * Wires this window around vModel in three ways. A save-window-state handler writes
 * vModel.SearchText into the persisted state, and on reload it can put that text back and rerun
 * the search. An exit prompt checks vModel for unsaved changes, and other windows can send a long
 * ID through IWindowCommandReceiver to start a database-ID search.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for RechnungBearbeiten.xaml
    /// </summary>
    [Permission("createBill")]
    [Permission("deleteBill")]
    [Permission("editBill")]
    [Permission("editBillPosition")]
    partial class RechnungBearbeiten : MahApps.Metro.Controls.MetroWindow, IWindowCommandReceiver<long>
    {
        public const string SetSelectedRechungCommand = "setRechnung";

        private readonly UI.SaveWindowState.SaveWindowStates windowStatesHandler;

        public RechnungBearbeiten()
        {
            InitializeComponent();
            this.windowStatesHandler = UI.SaveWindowState.SaveWindowStates.GetSaveWindowStates(this, true);
            this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;
            // The lambdas are evaluated when the prompt runs, so they see the current unsaved
            // state and save command rather than values captured at construction.
            AskForExit.RegisterAskForExit(this, () => this.vModel.UnsavedChanges, () => this.vModel.SaveCommand);
        }

        /// <summary>
        /// Forwards the incoming ID to vModel's DB-ID search and returns that call's result as
        /// Handle's result.
        /// </summary>
        bool IWindowCommandReceiver<long>.Handle(long data) => vModel.SetSearchTextDBIDSearch(data);


        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ListBox_MouseEnter(object sender, MouseEventArgs e)
        {
            // Focus only moves while this window is active, so hovering over a background window
            // does not pull keyboard focus into it.
            if (this.IsActive)
            {
                this.listBox.Focus();
            }
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(UI.SaveWindowState.SaveWindowStates source, Core.LSGenericEventArgs<object> e)
        {
            // The search text is restored only when the setting asks for it and no search text is
            // set yet, so text that is already there is kept.
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText))
            {
                if (e.Value is string last)
                {
                    this.vModel.SearchText = last;
                    this.vModel.SearchCommand.Execute(null);
                }
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(UI.SaveWindowState.SaveWindowStates source, Core.LSGenericEventArgs<UI.SaveWindowState.StateObject> e)
        {
            e.Value.Additional = vModel.SearchText;
        }
    }
}
