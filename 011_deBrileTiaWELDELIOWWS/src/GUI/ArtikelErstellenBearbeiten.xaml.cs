/*
 * Code-behind for the article editor window. Article objects, article bases and mappable-ID boxes
 * sent by other windows all end in one database-ID search on the view model. Double clicks on
 * linked articles end in the same search. The search text is stored with the window state and run
 * again on load, but only when the reopen-at-last-item setting is on and the search field is still
 * empty. An optional callback passed to the constructor becomes the view model's save callback,
 * and the parameterless constructor passes null.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interaction logic for ArtikelErstellenBearbeiten.xaml
	/// </summary>
	[Permission("editItem")]
	internal partial class ArtikelErstellenBearbeiten : IWindowCommandReceiver<Artikel>, IWindowCommandReceiver<ArtikelBase>, IWindowCommandReceiver<GoToMappableObjectIDBox<ArtikelBase>>
	{
		private readonly SaveWindowStates windowStatesHandler;

		public ArtikelErstellenBearbeiten() : this(null)
		{
		}

		public ArtikelErstellenBearbeiten(System.Action<Artikel> onSave) : base()
		{
			InitializeComponent();
			windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
			windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
			windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;
			vModel.OnSaveCallback = onSave;
			// The exit prompt here depends only on unsaved changes, with no check for a loaded or
			// empty item.
			AskForExit.RegisterAskForExit(this, () => vModel.UnsavedChanges, () => vModel.SaveCommand);
		}

		public const string SetArtikelIDCommandName = "setArtID";
		
		bool IWindowCommandReceiver<GoToMappableObjectIDBox<ArtikelBase>>.Handle(GoToMappableObjectIDBox<ArtikelBase> data)
		{
			// The box is turned into its ID through its explicit conversion to long.
			return Handle((long)data);
		}

		bool IWindowCommandReceiver<ArtikelBase>.Handle(ArtikelBase data)
		{
			return Handle(data.ID);
		}

		bool IWindowCommandReceiver<Artikel>.Handle(Artikel data)
		{
			return Handle(data.ID);
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private bool Handle(long data)
		{
			return vModel.SetSearchTextDBIDSearch(data);
		}

		private void Link_ItemDoubleClicked(object sender, LinkArtikelBase e)
		{
			vModel.SetSearchTextDBIDSearch(e.ID);
		}

		/// <summary>
		/// A double click in the parent or child list shows the selected linked article.
		/// </summary>
		private void LinkList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (((System.Windows.Controls.ListView)sender).SelectedItem is LinkArtikelBase link)
			{
				Link_ItemDoubleClicked(sender, link);
			}
		}

		private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
		{
			if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(vModel.SearchText) &&
				e.Value is string searchText)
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
