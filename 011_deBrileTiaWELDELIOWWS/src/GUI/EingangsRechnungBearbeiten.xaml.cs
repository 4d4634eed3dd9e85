/*
 * Code-behind for a window that edits incoming invoices. Both Handle overloads route the target
 * into the view model's database-ID search. Search text is kept with the saved window state and,
 * when ReopenAtLastItem is on, replayed on load. At the end, a shared command sends an order to
 * the order-editing window.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interaction logic for EingangsRechnungBearbeiten.xaml
	/// </summary>
	internal partial class EingangsRechnungBearbeiten : MetroWindow, IWindowCommandReceiver<EingangsRechnungBase>, IWindowCommandReceiver<long>
	{
		private readonly SaveWindowStates windowStatesHandler;
		public EingangsRechnungBearbeiten()
		{
			InitializeComponent();

			// The saved state is tied to this window; its two events are subscribed here, before
			// any state is loaded or saved.
			windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
			windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
			windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;
		}

		public bool Handle(long data)
		{
			return vModel.SetSearchTextDBIDSearch(data);
		}

		public bool Handle(EingangsRechnungBase data)
		{
			return Handle(data.ID);
		}

		private void vModel_SelectedItemChanged(object sender, EventArgs e)
		{
			// The tab control may only be touched on its dispatcher thread, so calls from other
			// threads re-enter this handler there.
			if (!tabControl.Dispatcher.CheckAccess())
			{
				tabControl.Dispatcher.Invoke(() => vModel_SelectedItemChanged(sender, e));
				return;
			}

			// If the new item hides the order-positions tab while it is selected, fall back to the
			// first tab so no invisible tab stays active.
			if (tabControl.SelectedItem == tabItemOrderPositions && tabItemOrderPositions.Visibility != Visibility.Visible)
			{
				tabControl.SelectedIndex = 0;
			}
		}

		private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
		{
			// It restores only when no search text is set yet and the stored value is a string, so
			// an existing search is not overwritten.
			if (App.Config.SoftwareUsage.ReopenAtLastItem && string.IsNullOrEmpty(vModel.SearchText) && e.Value is string)
			{
				vModel.SearchText = (string)e.Value;
				vModel.SearchCommand.Execute(null);
			}
		}

		private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
		{
			e.Value.Additional = vModel.SearchText;
		}
	}

        class GoToBestellungCommand : GoToCommandBase<BestellungErstellenBearbeiten, Bestellung, BestellungBase>
	{
		public static readonly GoToBestellungCommand Instance = new GoToBestellungCommand();
	}
}
