namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für EditTradeCalculationWageRow.xaml
    /// </summary>
    internal partial class EditTradeCalculationWageRow : UserControl
    {
        /// <summary>
        /// Typed as object so the label can take text or any other content through binding.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(EditTradeCalculationWageRow));

        public EditTradeCalculationWageRow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Bindings set the value without going through this wrapper, so any logic belongs in
        /// property metadata.
        /// </summary>
        public object LabelContent
        {
            get => GetValue(LabelContentProperty);
            set => SetValue(LabelContentProperty, value);
        }
    }
}
