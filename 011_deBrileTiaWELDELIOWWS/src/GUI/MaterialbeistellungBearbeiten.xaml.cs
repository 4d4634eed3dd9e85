/*
 * Window class for material provisions, with the same structure as the assignment window. It
 * attaches a window-state handler and an exit prompt tied to the view model's unsaved changes and
 * save command. It stores the view model's search text with the window state and, if
 * ReopenAtLastItem is on, restores it on load and runs a search. A long value received through the
 * command receiver interface becomes a database-ID search.
 */
using de.BrileTia.Core;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.WELDELIO.WWS.Permissions;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Permission("createMaterialProvision")]
    [Permission("deleteMaterialProvision")]
    partial class MaterialbeistellungBearbeiten : MetroWindow, IWindowCommandReceiver<long>
    {
        #region Properties

        private readonly SaveWindowStates windowStatesHandler;

        #endregion Properties

        #region Constructor

        public MaterialbeistellungBearbeiten()
        {
            InitializeComponent();

            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;

            // Both lambdas are evaluated only when the prompt runs, so the current view model
            // state decides whether to ask.
            AskForExit.RegisterAskForExit(this, () => this.vModel.UnsavedChanges, () => this.vModel.SaveCommand);
        }

        #endregion Constructor

        #region IWindowCommandReceiver

        public const string SetItemIdentifier = "setid";

        /// <summary>
        /// Explicit interface implementation. It reports whatever the view model's ID search
        /// returns.
        /// </summary>
        bool IWindowCommandReceiver<long>.Handle(long data)
        {
            return this.vModel.SetSearchTextDBIDSearch(data);
        }

        #endregion IWindowCommandReceiver
        #region Event Handlers

        private void Close_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

        private void ListBox_MouseEnter(object sender, MouseEventArgs e)
        {

           // Focus is taken only if this window is active, so the mouse does not pull focus into a
           // background window.
           if (IsActive)
                this.listBox.Focus();

        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
        {
            // Restores only into an empty search box, so a search text already set, for example by
            // Handle, is not overwritten.
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText))
            {
                // Saved data that is not a string is skipped, and no search runs.
                if (e.Value is string)
                {
                    this.vModel.SearchText = (string)e.Value;
                    this.vModel.SearchCommand.Execute(null);
                }
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
        {
            // Called before each save, so the next load gets the latest search text.
            e.Value.Additional = this.vModel.SearchText;
        }

        #endregion Event Handlers
    }
}
