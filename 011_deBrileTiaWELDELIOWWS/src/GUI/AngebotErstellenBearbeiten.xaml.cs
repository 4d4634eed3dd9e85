/*
 * Code-behind for the offer editor window, which ties its view model to saved window state and an
 * exit prompt. When the window state is saved, the current search text goes with it. When it is
 * loaded, that text is run again as a search, but only if the reopen-at-last-item setting is on,
 * the search field is empty and the window was not opened to create a new item. The protected
 * constructor runs the parameterless one first, so InitializeComponent has built vModel before the
 * new command runs or feedback mode is set. A long ID sent by another window becomes a database-ID
 * search.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interaction logic for AngebotErstellenBearbeiten.xaml
	/// </summary>
	[Permission("createOffer")]
	[Permission("changeOffer")]
	[Permission("changeOfferPositions")]
	[Permission("deleteOffer")]
	internal partial class AngebotErstellenBearbeiten : IWindowCommandReceiver<long>
	{
		public const string SetItemIdentifier = "setselected";
		private readonly bool createNewOnInit;

		private readonly SaveWindowStates windowStatesHandler;

		public AngebotErstellenBearbeiten() : base()
		{
			InitializeComponent();
			windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
			windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
			windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;

			// Asks before closing only when an item is loaded, has unsaved changes and is not
			// empty, and offers the save command as the way to keep them.
			AskForExit.RegisterAskForExit(this, () => vModel.Item != null && vModel.UnsavedChanges && !vModel.Item.IsEmpty, () => vModel.SaveCommand);
		}

		protected AngebotErstellenBearbeiten(bool createNewOnInit, bool isRueckmeldungEintragen) : this()
		{
			this.createNewOnInit = createNewOnInit;
			if (createNewOnInit)
				vModel.NeuCommand.ExecuteIfEnabled();
			vModel.IsRueckmeldungEintragen = isRueckmeldungEintragen;
			if (isRueckmeldungEintragen)
				this.SetResourceReference(TitleProperty, "enterFeedback");
		}

		bool IWindowCommandReceiver<long>.Handle(long data)
		{
			return vModel.SetSearchTextDBIDSearch(data);
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void ListBox_MouseEnter(object sender, MouseEventArgs e)
		{
			if (IsActive)
				listBox.Focus();

		}

		private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
		{
			if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(vModel.SearchText) &&
				e.Value is string searchText &&
				!createNewOnInit)
			{
				vModel.SearchText = searchText;
				vModel.SearchCommand.Execute(null);
			}
		}

		private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
		{
			e.Value.Additional = vModel.SearchText;
		}
	}
}
