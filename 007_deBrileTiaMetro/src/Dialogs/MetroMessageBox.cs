using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	public sealed class MetroMessageBox : MetroDialogBase
	{
		/// <summary>
		/// Gets the icon.
		/// </summary>
		/// <value>The icon.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MessageBoxImage ActualIcon
		{
			get
			{
				// An explicit Icon always wins; otherwise the icon is chosen from the button set.
				if (Icon.HasValue)
					return Icon.Value;
				switch (this.Buttons)
				{
					case MessageBoxButton.OK:
						return MessageBoxImage.Asterisk;

					case MessageBoxButton.YesNo:
						return MessageBoxImage.Question;

					case MessageBoxButton.OKCancel:
						return MessageBoxImage.Exclamation;

					case MessageBoxButton.YesNoCancel:
						return MessageBoxImage.Exclamation;
				}
				// Reached only for a button value outside the four known ones.
				return MessageBoxImage.None;
			}
		}

		/// <summary>
		/// Gets or sets the buttons.
		/// </summary>
		/// <value>The buttons.</value>
		public MessageBoxButton Buttons { get; set; }

		/// <summary>
		/// Gets or sets the button text cancel.
		/// </summary>
		/// <value>The button text cancel.</value>
		public String ButtonTextCancel { get; set; }

		/// <summary>
		/// Gets or sets the button text no.
		/// </summary>
		/// <value>The button text no.</value>
		public String ButtonTextNo { get; set; }

		/// <summary>
		/// Gets or sets the button text ok.
		/// </summary>
		/// <value>The button text ok.</value>
		public String ButtonTextOk { get; set; }

		/// <summary>
		/// Gets or sets the button text yes.
		/// </summary>
		/// <value>The button text yes.</value>
		public String ButtonTextYes { get; set; }

		/// <summary>
		/// Die Message, welche im Dialog angezeigt wird.
		/// </summary>
		private object _Content;
		public object Content
		{
			get { return _Content; }
			set
			{
				_Content = value;
				RaisePropertyChanged(nameof(Content));
			}
		}

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public MessageBoxImage? Icon { get; set; }

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public MessageBoxResult Result
		{
			get
			{
				// Valid only after the window has been created by GetDialogInstance; it reads the
				// result stored by that window.
				return ((MetroMessageBoxWindow)this.Window).Result;
			}
		}

		public static MessageBoxResult Show(object content, String title = null, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage? icon = null,
											WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterOwner, Boolean saveWindowStates = true, Boolean topmost = false,
											String okText = null, String cancelText = null, String noText = null, String yesText = null, IList<KeyAction> actions = null,
											Window owner = null)
		{
			// A message box must be built and shown on the owner's UI thread, so calls from
			// another thread are marshalled synchronously and the result returned to the caller.
			if (owner != null && !owner.Dispatcher.CheckAccess())
			{
				return owner.Dispatcher.Invoke(() =>
				{
					MetroMessageBox dlg = new MetroMessageBox
											{
												Content = content,
												Title = title,
												Buttons = button,
												Icon = icon,
												WindowStartupLocation = windowStartupLocation,
												SaveWindowStates = saveWindowStates,
												Topmost = topmost,
												ButtonTextOk = okText,
												ButtonTextCancel = cancelText,
												ButtonTextNo = noText,
												ButtonTextYes = yesText,
												KeyActions = actions,
												Owner = owner
											};
					dlg.ShowDialog();
					return dlg.Result;
				});
			}
			else
			{
				MetroMessageBox dlg = new MetroMessageBox
										{
											Content = content,
											Title = title,
											Buttons = button,
											Icon = icon,
											WindowStartupLocation = windowStartupLocation,
											SaveWindowStates = saveWindowStates,
											Topmost = topmost,
											ButtonTextOk = okText,
											ButtonTextCancel = cancelText,
											ButtonTextNo = noText,
											ButtonTextYes = yesText,
											KeyActions = actions,
											Owner = owner
										};
				dlg.ShowDialog();
				return dlg.Result;
			}
		}

		/// <summary>
		/// Shows the exception object itself as content with the Error icon; unlike Show, no
		/// dispatcher check is made, so it must be called on the UI thread.
		/// </summary>
		public static MessageBoxResult ShowError(Exception ex, MessageBoxButton buttons = MessageBoxButton.OK, Window owner = null)
		{
			MetroMessageBox dlg = new MetroMessageBox { Title = ((StringResourceLoaderBase)StringResourceLoader.Instance).FindString("error"), Content = ex, Buttons = buttons, Icon = MessageBoxImage.Error, Owner = owner };
			dlg.ShowDialog();
			return dlg.Result;
		}

		/// <summary>
		/// Title, buttons and icon together key the saved window state, so boxes differing in any
		/// of these keep separate positions.
		/// </summary>
		public override Object[] GetSaveWindowStatesFileNameAttribute()
		{
			return new Object[] { Title, Buttons, Icon };
		}

		/// <summary>
		/// Only modal display is allowed for this dialog.
		/// </summary>
		protected override Boolean AllowShow
		{
			get { return false; }
		}

		protected override Boolean AllowShowDialog
		{
			get { return true; }
		}

		protected override MahApps.Metro.Controls.MetroWindow GetDialogInstance()
		{
			return new MetroMessageBoxWindow(this);
		}
	}
}
