/*
 * Holds the sort number and the other positions as dependency properties, so XAML bindings can
 * supply them to NumberUnusedValidationRule. A ValidationRule is not a DependencyObject and cannot
 * carry bindings itself.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Validator
{
    class NumberUnusedValidationRuleBindingWrapper : DependencyObject
    {
        /// <summary>
        /// Unset, this reads as null, which the rule treats as an error outside design mode.
        /// </summary>
        public static readonly DependencyProperty AllOtherItemsProperty = DependencyProperty.Register(nameof(NumberUnusedValidationRuleBindingWrapper.AllOtherItems), typeof(IEnumerable<PositionBase>), typeof(NumberUnusedValidationRuleBindingWrapper));
        public static readonly DependencyProperty SortIndexProperty = DependencyProperty.Register(nameof(NumberUnusedValidationRuleBindingWrapper.SortIndex), typeof(long), typeof(NumberUnusedValidationRuleBindingWrapper));

        public IEnumerable<PositionBase> AllOtherItems
        {
            get => (IEnumerable<PositionBase>)GetValue(AllOtherItemsProperty);
            set => SetValue(AllOtherItemsProperty, value);
        }

        public long SortIndex
        {
            get => (long)GetValue(SortIndexProperty);
            set => SetValue(SortIndexProperty, value);
        }
    }
}
