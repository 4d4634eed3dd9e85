/*
 * Modal dialog that shows or edits a Zeichnung through a ZeichnungErstellenBearbeitenViewModel
 * used as DataContext. The public constructors feed the private one, which decides whether the id
 * can be edited and whether the form is editable at all. In read-only mode OK and the file and
 * preview buttons are hidden. Each property change of the item recomputes whether OK is enabled,
 * and Zeichnung returns the view model's item.
 */
using System.ComponentModel;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    partial class ZeichnungErstellenBearbeiten : MetroWindow
    {
        #region Fields

        private readonly ZeichnungErstellenBearbeitenViewModel vModel;

        #endregion

        #region Constructors

        /// <summary>
        /// A new drawing: its item can still be chosen.
        /// </summary>
        public ZeichnungErstellenBearbeiten() : this(new Zeichnung(), false, true) { }

        public ZeichnungErstellenBearbeiten(Zeichnung item) : this(item, true, true) { }

        public ZeichnungErstellenBearbeiten(Zeichnung item, bool enableEdit) : this(item, true, enableEdit) { }

        /// <summary>
        /// Only the parameterless constructor passes idEdit as false.
        /// </summary>
        ZeichnungErstellenBearbeiten(Zeichnung item, bool idEdit, bool enableEdit)

        {
            this.vModel = new ZeichnungErstellenBearbeitenViewModel(item, idEdit);
            // Set before InitializeComponent so the XAML bindings find the view model as soon as
            // they are created.
            this.DataContext = this.vModel;

            this.InitializeComponent();

            // Item_PropertyChanged may still set ok.IsEnabled later, but the button stays
            // collapsed.
            if (!enableEdit)
            {
                this.ok.IsEnabled = false;
                this.ok.Visibility = Visibility.Collapsed;
                this.changePreview.Visibility = Visibility.Collapsed;
                this.changeFile.Visibility = Visibility.Collapsed;
            }
            // OK is evaluated once here for an editable form and again after each property change
            // of the item.
            item.PropertyChanged += this.Item_PropertyChanged;
            if (enableEdit)
                this.Item_PropertyChanged(item, null);
        }
        #endregion

        #region Publics
        public Zeichnung Zeichnung => this.vModel.Item;
        #endregion

        #region Handlers
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the check on the UI thread, so a change raised on another
            // thread can still update ok; e.g. Speicherort "a", Bezeichnung " ", ArtikelID 5
            // leaves OK disabled because the Bezeichnung is blank.
            this.Dispatcher.Invoke(
                () =>
                this.ok.IsEnabled = !string.IsNullOrWhiteSpace(this.vModel.Item.Speicherort)
                                    && !string.IsNullOrWhiteSpace(this.vModel.Item.Bezeichnung)
                                    && this.vModel.Item.ArtikelID != 0);
        }

        void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        #endregion
    }
}
