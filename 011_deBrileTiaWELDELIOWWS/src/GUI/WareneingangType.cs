/*
 * Lists the kinds of goods receipt, each labelled by a localized description key from AppStrings;
 * Bestellung reuses the same order string as PrintFormKey.Bestellung.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Values are implicit: Werkzeug 0, Bestellung 1, Materialbereitstellung 2.
    /// </summary>
    public enum WareneingangType
    {
        /// <summary>
        /// <see cref="AppStrings.materialProvisionTool"/>
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.materialProvisionTool))]
        Werkzeug,

        /// <summary>
        /// <see cref="AppStrings.order"/>
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.order))]
        Bestellung,

        /// <summary>
        /// <see cref="AppStrings.materialProvision"/>
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.materialProvision))]
        Materialbereitstellung
    }
}
