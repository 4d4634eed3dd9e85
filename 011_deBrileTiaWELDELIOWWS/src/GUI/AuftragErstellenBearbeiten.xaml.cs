/*
 * Window class for creating and editing assignments. The constructor builds the XAML, attaches a
 * window-state handler, and registers an exit prompt tied to the view model's unsaved changes and
 * save command. The state handler carries the view model's search text as extra data: it is
 * written on every save and, if the configuration asks to reopen at the last item, read back on
 * load and run as a search. An outside long value comes in through the command receiver interface
 * and becomes a database-ID search in the view model.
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
    [Permission("createAssignment")]
    [Permission("editAssignment")]
    [Permission("changeAssignmentPositions")]
    [Permission("deleteAssignment")]
    partial class AuftragErstellenBearbeiten : MetroWindow, IWindowCommandReceiver<long>
    {
        #region Properties

        private readonly SaveWindowStates windowStatesHandler;

        #endregion Properties

        #region Constructor

        public AuftragErstellenBearbeiten()
        {
            InitializeComponent();

            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;

            // The lambdas read the view model when they are called, so the exit prompt sees the
            // state at closing time rather than at construction.
            AskForExit.RegisterAskForExit(this, () => this.vModel.UnsavedChanges, () => this.vModel.SaveCommand);
        }

        #endregion Constructor

        #region IWindowCommandReceiver

        public const string SetSelectedAuftragCommand = "setauftrag";

        /// <summary>
        /// Explicit interface implementation, so it can only be reached through
        /// IWindowCommandReceiver&lt;long&gt;. The return value is the view model's own result.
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

            // Focus moves only while this window is active, so hovering over a background window
            // does not take focus.
            if (IsActive)
                this.listBox.Focus();

        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
        {
            // A search text that is already set, for example one set by Handle, is kept and not
            // replaced by the saved one.
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText))
            {
                // Any extra data that is not a string is ignored.
                if (e.Value is string)
                {
                    this.vModel.SearchText = (string)e.Value;
                    this.vModel.SearchCommand.Execute(null);
                }
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
        {
            // Runs before each save, so the stored state always holds the current search text.
            e.Value.Additional = this.vModel.SearchText;
        }

        #endregion Event Handlers
    }
}
