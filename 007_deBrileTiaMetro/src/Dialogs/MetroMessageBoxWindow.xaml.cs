/*
 * Displays a MetroMessageBox and uses it as the data context. It shows only the button grids that
 * match its Buttons value and draws an icon from the MahApps Modern icon pack. Every button and
 * key handler sets DialogResult to false, so callers read the user's choice from Result, never
 * from the dialog result. Result starts as None. When the window closes with Result still None,
 * the Closing handler fills in a default answer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.UI.Dialogs;
using MahApps.Metro.IconPacks;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für MetroMessageBoxWindow.xaml
	/// </summary>
	internal partial class MetroMessageBoxWindow
	{
		private readonly MetroMessageBox dialog;

		public MetroMessageBoxWindow(MetroMessageBox dialog)
			: base(dialog)
		{
			this.InitializeComponent();
			// SetButtons and SetIcons read this field, so it must be assigned before they run.
			this.dialog = dialog;
			DataContext = dialog;
			// buttons:
			SetButtons();
			// icons:
			SetIcons();
		}

		public MessageBoxResult Result
		{
			get;
			private set;
		}

		private void CancelButton_Click(Object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Cancel;
			DialogResult = false;
		}

		private void MetroWindow_Closing(Object sender, CancelEventArgs e)
		{
			// A default is set only when no handler chose a result: OK for OK buttons, No for
			// YesNo, and Cancel for OKCancel or YesNoCancel. For example, closing a YesNo box with
			// the title bar gives No.
			if (Result == MessageBoxResult.None)
				switch (this.dialog.Buttons)
				{
					case MessageBoxButton.OK:
						Result = MessageBoxResult.OK;
						break;
					case MessageBoxButton.YesNo:
						Result = MessageBoxResult.No;
						break;
					default:
						Result = MessageBoxResult.Cancel;
						break;
				}
		}

		private void MetroWindow_KeyUp(Object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				// With OK-only buttons, Return leaves Result as None, and the Closing handler then
				// turns it into OK.
				case Key.Return:
					switch (this.dialog.Buttons)
					{
						case MessageBoxButton.OKCancel:
							Result = MessageBoxResult.OK;
							break;
						case MessageBoxButton.YesNo:
						case MessageBoxButton.YesNoCancel:
							Result = MessageBoxResult.Yes;
							break;
					}
					// This closes the window just as the buttons do. The chosen answer is carried
					// only by Result.
					DialogResult = false;
					break;
				// Escape sets no result, so the Closing default applies; YesNoCancel, for example,
				// ends as Cancel.
				case Key.Escape:
					DialogResult = false;
					break;
			}
		}

		private void NoButton_Click(Object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.No;
			DialogResult = false;
		}

		private void OkButton_Click(Object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.OK;
			DialogResult = false;
		}

		private void SetButtons()
		{
			// buttons:
			switch (this.dialog.Buttons)
			{
				case MessageBoxButton.OK:
					this.yesGrid.Visibility = this.noGrid.Visibility = this.cancelGrid.Visibility = Visibility.Collapsed;
					this.okGrid.Visibility = Visibility.Visible;
					break;
				case MessageBoxButton.OKCancel:
					this.yesGrid.Visibility = this.noGrid.Visibility = Visibility.Collapsed;
					this.okGrid.Visibility = this.cancelGrid.Visibility = Visibility.Visible;
					break;
				case MessageBoxButton.YesNo:
					this.okGrid.Visibility = this.cancelGrid.Visibility = Visibility.Collapsed;
					this.yesGrid.Visibility = this.noGrid.Visibility = Visibility.Visible;
					break;
				case MessageBoxButton.YesNoCancel:
					this.okGrid.Visibility = Visibility.Collapsed;
					this.yesGrid.Visibility = this.noGrid.Visibility = this.cancelGrid.Visibility = Visibility.Visible;
					break;
				default:
					// Values outside the four defined combinations are rejected while the window
					// is being built.
					throw new ArgumentOutOfRangeException("Button enum is not a valid Value");
			}
			// A custom text replaces a button's content only when it is non-empty; otherwise the
			// content defined in XAML stays.
			if (!String.IsNullOrEmpty(this.dialog.ButtonTextOk))
				this.okButton.Content = this.dialog.ButtonTextOk;
			if (!String.IsNullOrEmpty(this.dialog.ButtonTextNo))
				this.noButton.Content = this.dialog.ButtonTextNo;
			if (!String.IsNullOrEmpty(this.dialog.ButtonTextYes))
				this.yesButton.Content = this.dialog.ButtonTextYes;
			if (!String.IsNullOrEmpty(this.dialog.ButtonTextCancel))
				this.cancelButton.Content = this.dialog.ButtonTextCancel;
		}

		private void SetIcons()
		{
			String data = null;
			// MessageBoxImage.Error and Stop share Hand's value, Warning shares Exclamation's, and
			// Information shares Asterisk's, so they reach these cases. ShowError's Error icon
			// therefore gets the Stop shape.
			switch (this.dialog.ActualIcon)
			{
				case MessageBoxImage.None:
					this.path.Visibility = Visibility.Collapsed;
					break;
				case MessageBoxImage.Hand:
				case MessageBoxImage.Exclamation:
					data = PackIconModernDataFactory.DataIndex.Value[PackIconModernKind.Stop];
					break;
				case MessageBoxImage.Question:
					data = PackIconModernDataFactory.DataIndex.Value[PackIconModernKind.Questioncircle];
					break;
				case MessageBoxImage.Asterisk:
					data = PackIconModernDataFactory.DataIndex.Value[PackIconModernKind.InformationCircle];
					break;
				default:
					throw new ArgumentOutOfRangeException("Icon enum is not a valid Value");
			}
			// For None, data stays null and the collapsed path keeps its existing geometry.
			if (data != null)
				this.path.Data = System.Windows.Media.Geometry.Parse(data);
		}

		private void YesButton_Click(Object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Yes;
			DialogResult = false;
		}
	}
}
