/*
 * Provides a read-only attached bool, inherited down the element tree, that marks a visual subtree
 * as hosted in an external edit dialog. Only this assembly can set it, through the private key.
 */
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    public static class ImportControlHelper
    {
        public static readonly DependencyProperty IsExternalEditDialogProperty;
        private static readonly DependencyPropertyKey IsExternalEditDialogPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsExternalEditDialog", typeof(bool), typeof(ImportControlHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsExternalEditDialog(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsExternalEditDialogProperty);
        }

        /// <summary>
        /// Static field initializers run before this body, so the key already exists when its
        /// public property is read.
        /// </summary>
        static ImportControlHelper()
        {
            IsExternalEditDialogProperty = IsExternalEditDialogPropertyKey.DependencyProperty;
        }

        internal static void SetIsExternalEditDialog(DependencyObject obj, bool value)
        {
            obj.SetValue(IsExternalEditDialogPropertyKey, value);
        }
    }
}
