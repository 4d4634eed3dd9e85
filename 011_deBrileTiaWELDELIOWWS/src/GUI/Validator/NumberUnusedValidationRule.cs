/*
 * Validation rule that rejects a sort number already used by another position. It reads the number
 * and the other positions from a bindable wrapper, because the rule itself has no bindings.
 */
using de.BrileTia.UI;
using System;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Validator;

class NumberUnusedValidationRule : ValidationRule
{
    public NumberUnusedValidationRuleBindingWrapper Wrapper { get; set; } 

    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
        // Without a wrapper there is nothing to compare, so this is treated as a setup error.
        if (Wrapper is null)
            throw new InvalidOperationException($"{nameof(Wrapper)} is null!");

        var aoi = Wrapper.AllOtherItems; 
        if (aoi is not null)
        {
            var si = Wrapper.SortIndex;
            // The rule compares Wrapper.SortIndex, not the value passed in. For example, SortIndex
            // 3 fails when any other item also has 3.
            foreach (var item in aoi)
                if (item.SortIndex == si)
                {
                    return new ValidationResult(false, AppEx.CurrentAppEx.FindString("numberUsed"));
                }
        }
        else
        {
            var ex = new InvalidOperationException($"{nameof(Wrapper)}.{nameof(Wrapper.AllOtherItems)} is null!");
            // In the designer, a failed result carries the exception instead of throwing, so the
            // design surface keeps working.
            if (Wrapper.IsInDesignMode())
                return new ValidationResult(false, ex);
            else
                throw ex;
        }


        return new ValidationResult(true, null);
    }
}
