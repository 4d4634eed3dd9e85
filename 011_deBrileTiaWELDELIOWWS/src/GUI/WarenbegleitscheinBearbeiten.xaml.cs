/*
 * Code-behind for the WarenbegleitscheinBearbeiten window, which carries the "createDocket"
 * permission. It saves the view model's search text with the window state and, if the
 * configuration asks for it, runs that search again on the next load. A long sent as a window
 * command becomes an ID search. Leaving the window only triggers the unsaved-changes prompt for an
 * item with a positive Menge.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using MahApps.Metro.Controls;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.UI;
using de.BrileTia.Metro.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Permission("createDocket")]
    partial class WarenbegleitscheinBearbeiten : MetroWindow, IWindowCommandReceiver<long>
    {
        private readonly SaveWindowStates windowStatesHandler;

        /// <summary>
        /// Name of the window command that sets an ID.
        /// </summary>
        public const string SetIdCommand = "setid";

        public WarenbegleitscheinBearbeiten()
        {
            InitializeComponent();

            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this);
            this.windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;

            AskForExit.RegisterAskForExit(this, () => {
                // The null check comes first, so Menge is never read on a null item; an item with
                // a Menge of 0 or below does not trigger the prompt even when there are unsaved
                // changes.
                return vModel.Item != null && vModel.UnsavedChanges && vModel.Item.Menge > 0;
            }, () => vModel.SaveCommand);
        }

        /// <summary>
        /// Returns the result of SetSearchTextDBIDSearch for the given ID.
        /// </summary>
        bool IWindowCommandReceiver<long>.Handle(long data)
        {
            return this.vModel.SetSearchTextDBIDSearch(data);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, de.BrileTia.Core.LSGenericEventArgs<object> e)
        {
            // Existing search text wins over the saved one; the restore needs the setting on and a
            // saved string value.
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText) && e.Value is string searchText) {
                this.vModel.SearchText = searchText;
                this.vModel.SearchCommand.Execute(null);
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, de.BrileTia.Core.LSGenericEventArgs<StateObject> e)
        {
            // The load handler reads this text back when the window next opens.
            e.Value.Additional = this.vModel.SearchText;
        }

    }
}
