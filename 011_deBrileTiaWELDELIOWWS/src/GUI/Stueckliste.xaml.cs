/*
 * Wraps vModel in a window and exposes vModel's current item as Artikel. When opened as a
 * standalone dialog, it also saves vModel.SearchText into the persisted window state. If the
 * configuration asks for it, it restores that text and reruns the search on the next load.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for Stueckliste.xaml
    /// </summary>
    partial class Stueckliste : MahApps.Metro.Controls.MetroWindow
    {
        private readonly UI.SaveWindowState.SaveWindowStates windowStatesHandler;

        public Stueckliste() : this(true)
        {

        }
        /// <summary>
        /// With isStandaloneDialog false the state handler is still created, but no search text is
        /// saved or restored.
        /// </summary>
        public Stueckliste(bool isStandaloneDialog)
        {
            InitializeComponent();
            this.windowStatesHandler = UI.SaveWindowState.SaveWindowStates.GetSaveWindowStates(this, true);

            if (isStandaloneDialog)
            { 
                this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
                this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;
            }
        }

        /// <summary>
        /// Reads vModel.Item on each access, so it reflects whatever item is current at that
        /// moment.
        /// </summary>
        public LinkArtikel Artikel => this.vModel.Item;

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(UI.SaveWindowState.SaveWindowStates source, Core.LSGenericEventArgs<object> e)
        {
            if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText))
            {
                // Null or non-string saved data fails this pattern and leaves the search
                // untouched.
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
