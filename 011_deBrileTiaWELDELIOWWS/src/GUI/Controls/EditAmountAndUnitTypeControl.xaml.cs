using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for EditAmountAndUnitTypeControl.xaml
    /// </summary>
    internal partial class EditAmountAndUnitTypeControl : UserControl
    {
        #region Dependency Properties
        public static readonly DependencyProperty UnitTypeIDProperty =
            DependencyProperty.Register(
                "UnitTypeID",
                typeof(long?),
                typeof(EditAmountAndUnitTypeControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty UnitTypeTextProperty =
            DependencyProperty.Register(
                "UnitTypeText",
                typeof(string),
                typeof(EditAmountAndUnitTypeControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static readonly DependencyProperty AmountProperty =
            DependencyProperty.Register(
                "Amount",
                typeof(int),
                typeof(EditAmountAndUnitTypeControl),
                new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to int.MaxValue, so without a setting there is effectively no upper bound.
        /// </summary>
        public static readonly DependencyProperty MaxAmountProperty =
            DependencyProperty.Register(
                "MaxAmount",
                typeof(int),
                typeof(EditAmountAndUnitTypeControl),
                new FrameworkPropertyMetadata(int.MaxValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        private WELDELIO.WWS.GUI.Stammdaten.MengeneinheitListEditViewModel _Einheiten = null;
        private RelayICommand _SelectDefaultUnitTypeCommnad = null;

        #region Constructors
        public EditAmountAndUnitTypeControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public int Amount
        {
            get
            {
                return (int)GetValue(AmountProperty);
            }
            set
            {
                SetValue(AmountProperty, value);
            }
        }

        /// <summary>
        /// Created on first access. The create-new entry is added before the handler is subscribed,
        /// and the handler then selects whatever unit the list reports as added.
        /// </summary>
        public WELDELIO.WWS.GUI.Stammdaten.MengeneinheitListEditViewModel Einheiten
        {
            get
            {
                if (_Einheiten == null)
                {
                    _Einheiten = new WELDELIO.WWS.GUI.Stammdaten.MengeneinheitListEditViewModel();
                    _Einheiten.AddCreateNewEntryEntry();
                    _Einheiten.ItemAddedEvent += Einheiten_ItemAddedEvent;
                }

                return _Einheiten;
            }
        }

        public int MaxAmount
        {
            get
            {
                return (int)GetValue(MaxAmountProperty);
            }
            set
            {
                SetValue(MaxAmountProperty, value);
            }
        }

        public object MwStSaetze { get; private set; }

        public ICommand SelectDefaultUnitTypeCommnad
        {
            get
            {
                if (_SelectDefaultUnitTypeCommnad == null)
                {
                    _SelectDefaultUnitTypeCommnad = new RelayICommand(p =>
                    {
                        // Sets only the ID from local settings; UnitTypeText is not changed here.
                        this.UnitTypeID = WELDELIO.WWS.Objects.LocalApplicationSettings.Current.SoftwareUsage.DefaultUnitType;
                    });
                }
                return _SelectDefaultUnitTypeCommnad;
            }
        }

        public long? UnitTypeID
        {
            get
            {
                return GetValue(UnitTypeIDProperty) as long?;
            }
            set
            {
                SetValue(UnitTypeIDProperty, value);
            }
        }

        public string UnitTypeText
        {
            get
            {
                return (string)GetValue(UnitTypeTextProperty);
            }
            set
            {
                SetValue(UnitTypeTextProperty, value);
            }
        }
        #endregion

        #region Event Handlers
        private void Einheiten_ItemAddedEvent(object sender, WELDELIO.WWS.Objects.Mengeneinheit e)
        {
            // Dependency properties may only be set on the control's thread. Invoke runs the
            // update there and blocks until it finishes, whichever thread raised the event.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // A null item clears both the ID and the text.
                this.UnitTypeID = e?.ID;
                this.UnitTypeText = e?.Bezeichnung;
            }));
        }

        private void EinheitenComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips work in the designer, where the view model and local settings are not needed.
            if (this.IsInDesignMode())
            {
                return;
            }

            // Keeps the view model's selection in step with the combo box. A selection that is not
            // a Mengeneinheit becomes null and clears UnitTypeText.
            Einheiten.SelectedItem = einheitenComboBox.SelectedItem as WELDELIO.WWS.Objects.Mengeneinheit;
            this.UnitTypeText = Einheiten.SelectedItem?.Bezeichnung;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsInDesignMode())
            {
                return;
            }

            // Falls back to the default unit only when none is set, so an existing choice survives
            // a DataContext change.
            if (this.UnitTypeID == null)
            {
                this.UnitTypeID = WELDELIO.WWS.Objects.LocalApplicationSettings.Current.SoftwareUsage.DefaultUnitType;
            }

            // The "Items" path resolves against the combo box's DataContext, set to Einheiten
            // below. SelectedItem and SelectedValue have an explicit Source, so they still bind to
            // the list and this control. Each DataContext change rebuilds the bindings. The box
            // follows the list's selection, so a cancelled "<Neu anlegen>" selects the unit
            // before it again.
            einheitenComboBox.SetBinding(ComboBox.ItemsSourceProperty, "Items");
            einheitenComboBox.SetBinding(ComboBox.SelectedItemProperty, new Binding(nameof(Einheiten.SelectedItem)) { Source = this.Einheiten, Mode = BindingMode.OneWay });
            einheitenComboBox.SetBinding(ComboBox.SelectedValueProperty, new Binding("UnitTypeID") { Source = this });
            einheitenComboBox.DataContext = this.Einheiten;
        }
        #endregion
    }
}
