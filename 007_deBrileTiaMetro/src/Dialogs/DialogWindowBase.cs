using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.SaveWindowState;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Window of a dialog: takes over the dialog's settings and runs its key actions.
	/// </summary>
	public class DialogWindowBase : MetroWindow
	{
		private IList<KeyAction> keyActions;

		public DialogWindowBase(IDialogSettings settings)
		{
			this.ApplySetting(settings);
		}

		/// <summary>
		/// Without an owner of its own, a dialog centred on its owner is owned by the active window.
		/// </summary>
		protected virtual void ApplySetting(IDialogSettings settings)
		{
			this.Title = settings.Title;
			this.Topmost = settings.Topmost;
			this.WindowStartupLocation = settings.WindowStartupLocation;
			this.keyActions = settings.KeyActions;
			Window owner = settings.Owner;
			if (owner == null && settings.WindowStartupLocation == WindowStartupLocation.CenterOwner && Application.Current?.Dispatcher.CheckAccess() == true)
			{
				owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != this);
			}
			this.Owner = owner;
			if (settings.SaveWindowStates)
			{
				SaveWindowStates.GetSaveWindowStates(this, true).FileNameAttributes = settings.GetSaveWindowStatesFileNameAttribute();
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			foreach (var action in this.keyActions?.Where(a => a.Key == e.Key && a.Modifiers == Keyboard.Modifiers).ToList() ?? new List<KeyAction>())
			{
				action.Action?.Invoke(this);
				e.Handled = true;
			}
		}
	}
}
