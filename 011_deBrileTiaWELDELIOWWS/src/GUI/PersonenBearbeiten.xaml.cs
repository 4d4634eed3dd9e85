/*
 * Code-behind for a window that edits persons through an IPersonenItemsViewModel of Person, which
 * also serves as its DataContext. The caller supplies resource keys for the title and header, plus
 * an optional extra element for the zusatzinfo area. The window-state handler saves the current
 * search text and, if the configuration asks for it, replays that search when the window is loaded
 * again. AskForExit is given the view model's unsaved flag and save command, and a long sent as a
 * window command becomes an ID search.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    partial class PersonenBearbeiten : MetroWindow, IWindowCommandReceiver<long>
    {
        public static string SelectPersonCommand = "selectperson";

        readonly IPersonenItemsViewModel<Person> vModel;
        private readonly SaveWindowStates windowStatesHandler;


        public PersonenBearbeiten(

            IPersonenItemsViewModel<Person> vModel, FrameworkElement zusatzInfoElement, string titleResourceReferenceKey, string headerTextReferenceKey)
        {
            InitializeComponent();

            // SetResourceReference keeps the title and header linked to their resource keys, so
            // they follow resource changes instead of being copied once.
            this.SetResourceReference(Window.TitleProperty, titleResourceReferenceKey);
            this.headerControl.SetResourceReference(HeaderedContentControl.HeaderProperty, headerTextReferenceKey);

            this.DataContext = vModel;
            this.vModel = vModel;

            if (zusatzInfoElement is null) {
                // Hidden still reserves the element's layout space, unlike Collapsed.
                this.zusatzinfo.Visibility = Visibility.Hidden;
            } else {
                this.zusatzinfo.Content = zusatzInfoElement;
            }


            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this);
            this.windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;

            // Both values are passed as delegates, so the unsaved flag and the save command are
            // read when AskForExit calls them, not at registration.
            AskForExit.RegisterAskForExit(this, () => {
                return vModel.UnsavedChanges;
            }, () => vModel.SaveCommand);

        }

        /// <summary>
        /// Returns whatever SetSearchTextDBIDSearch reports for the given ID.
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
            // Restores the search only when the setting is on, no search text is set yet and the
            // saved extra data is a string; SearchCommand then runs that search, e.g. the text
            // stored by the save handler below.
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText) && e.Value is string searchText) {
                this.vModel.SearchText = searchText;
                this.vModel.SearchCommand.Execute(null);
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, de.BrileTia.Core.LSGenericEventArgs<StateObject> e)
        {
            // Whatever text is saved here is read back by the load handler; null or empty text
            // leads to no restore.
            e.Value.Additional = this.vModel.SearchText;
        }

    }
}
