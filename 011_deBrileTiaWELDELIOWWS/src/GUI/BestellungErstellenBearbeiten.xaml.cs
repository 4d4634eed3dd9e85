/*
 * Order editing window that can be sent to an order by raw ID, by order object or by a boxed ID.
 * Each route ends in the view model's database-ID search. The last search text is saved with the
 * window state and, if the configuration asks to reopen at the last item, searched again on load.
 * Closing with unsaved changes triggers a prompt that uses the view model's flag and save command.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using System.Windows;
using System.Windows.Input;
using SaveWindowState = de.BrileTia.UI.SaveWindowState;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  [Permission("createOrder")]
  [Permission("editOrder")]
  [Permission("deleteOrder")]
  [Permission("changeOrderPositions")]
  partial class BestellungErstellenBearbeiten :
    IWindowCommandReceiver<long>,
    IWindowCommandReceiver<BestellungBase>,
    IWindowCommandReceiver<Bestellung>,
    IWindowCommandReceiver<GoToMappableObjectIDBox<BestellungBase>>
  {
    private readonly SaveWindowState.SaveWindowStates windowStatesHandler;

    public const string SetItemIdentifier = "setselected";

    public BestellungErstellenBearbeiten()
    {
      InitializeComponent();
      this.windowStatesHandler = SaveWindowState.SaveWindowStates.GetSaveWindowStates(this, true);
      this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
      this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;
      // The lambdas read the view model when the window exits, so they see the current flag and
      // command.
      AskForExit.RegisterAskForExit(this, () => this.vModel.UnsavedChanges, () => this.vModel.SaveCommand);
    }
    /// <summary>
    /// Returns whatever the view model's ID search reports; the typed overloads below forward their
    /// object's ID here.
    /// </summary>
    public bool Handle(long data) => this.vModel.SetSearchTextDBIDSearch(data);
    bool IWindowCommandReceiver<BestellungBase>.Handle(BestellungBase data) => this.Handle(data.ID);
    bool IWindowCommandReceiver<Bestellung>.Handle(Bestellung data) => this.Handle(data.ID);
    bool IWindowCommandReceiver<GoToMappableObjectIDBox<BestellungBase>>.Handle(GoToMappableObjectIDBox<BestellungBase> data) => this.Handle(data.ID);

    private void Close_Click(object sender, RoutedEventArgs e) => this.Close();
    private void ListBox_MouseEnter(object sender, MouseEventArgs e)
    {
      // Focus moves only when the window is active, so hovering over an inactive window does not
      // pull focus.
      if (this.IsActive) this.listBox.Focus();
    }

    private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowState.SaveWindowStates source, Core.LSGenericEventArgs<object> e)
    {
      // Restoring is skipped when a search text is already present or the stored value is not a
      // string.
      if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(this.vModel.SearchText) && e.Value is string)
      {
        this.vModel.SearchText = (string)e.Value;
        this.vModel.SearchCommand.Execute(null);
      }
    }
    private void WindowStatesHandler_PreviewSaveEvent(SaveWindowState.SaveWindowStates source, Core.LSGenericEventArgs<SaveWindowState.StateObject> e)
    {
      // The current search text is written into the state object passed with the event, even when
      // it is empty.
      e.Value.Additional = this.vModel.SearchText;
    }
  }
}
