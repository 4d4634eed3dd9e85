using de.BrileTia.UI;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for EditCalculation.xaml
    /// </summary>
    internal partial class EditCalculation : UserControl
    {
        #region Constructors
        /// <summary>
        /// Only loads the XAML; behaviour comes from the properties below.
        /// </summary>
        public EditCalculation()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// These properties use plain metadata, so unlike the amount and unit control they bind
        /// one-way unless a binding asks otherwise.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(string),
                typeof(EditCalculation),
                    new PropertyMetadata(null));

        /// <summary>
        /// Holds only the unit's display name; no unit ID is kept here.
        /// </summary>
        public static readonly DependencyProperty MengeneinheitBezeichnungProperty =
            DependencyProperty.Register(
                "MengeneinheitBezeichnung",
                typeof(string),
                typeof(EditCalculation), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to false, so the per-unit price stays editable unless a caller sets it.
        /// </summary>
        public static readonly DependencyProperty PerUnitPriceIsReadOnlyProperty =
            DependencyProperty.Register(
                "PerUnitPriceIsReadOnly",
                typeof(bool),
                typeof(EditCalculation),
                new PropertyMetadata(false));
        #endregion

        #region Properties
        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        public string MengeneinheitBezeichnung
        {
            get
            {
                return (string)GetValue(MengeneinheitBezeichnungProperty);
            }
            set
            {
                SetValue(MengeneinheitBezeichnungProperty, value);
            }
        }

        public bool PerUnitPriceIsReadOnly
        {
            get
            {
                return (bool)GetValue(PerUnitPriceIsReadOnlyProperty);
            }
            set
            {
                SetValue(PerUnitPriceIsReadOnlyProperty, value);
            }
        }
        #endregion
    }
}
