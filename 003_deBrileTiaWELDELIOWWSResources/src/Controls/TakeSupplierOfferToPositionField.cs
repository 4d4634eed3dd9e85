/*
 * Template-driven field with no logic of its own. It exposes a source value and a target value of
 * any type, a check box state, and whether that check box is shown, and the template lays them
 * out.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class TakeSupplierOfferToPositionField : Control
    {
        static TakeSupplierOfferToPositionField()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TakeSupplierOfferToPositionField), new FrameworkPropertyMetadata(typeof(TakeSupplierOfferToPositionField)));
        }

        [Category("BrileTia WELDELIO")]
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public bool ShowCheckBox
        {
            get { return (bool)GetValue(ShowCheckBoxProperty); }
            set { SetValue(ShowCheckBoxProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public object SourceValue
        {
            get { return GetValue(SourceValueProperty); }
            set { SetValue(SourceValueProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public object TargetValue
        {
            get { return GetValue(TargetValueProperty); }
            set { SetValue(TargetValueProperty, value); }
        }

        /// <summary>
        /// IsChecked starts false and binds two-way by default, so the check box state reaches a
        /// bound view model without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(TakeSupplierOfferToPositionField), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The check box is shown unless ShowCheckBox is set to false.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxProperty = DependencyProperty.Register(nameof(ShowCheckBox), typeof(bool), typeof(TakeSupplierOfferToPositionField), new PropertyMetadata(true));
        /// <summary>
        /// Typed as object with no default or callback, so any value, null included, is accepted
        /// and passed to the template unchanged.
        /// </summary>
        public static readonly DependencyProperty SourceValueProperty = DependencyProperty.Register(nameof(SourceValue), typeof(object), typeof(TakeSupplierOfferToPositionField));
        public static readonly DependencyProperty TargetValueProperty = DependencyProperty.Register(nameof(TargetValue), typeof(object), typeof(TakeSupplierOfferToPositionField));
    }
}
