using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.UI.Resources;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// Defines a predefined field source that is tested for Importability
    /// </summary>
	class PredefinedFieldSourceAttribute : FieldSourceInfoAttributeBase
	{
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="nameResourceKey">The resource key to the user-friendly name of the field source</param>
        /// <param name="descriptionResourceKey">The resource key to the description of the field source</param>
        /// <param name="isImportant">Whether the item is important or not</param>
        public PredefinedFieldSourceAttribute(string nameResourceKey, string descriptionResourceKey, bool isImportant) : base(isImportant)
        {
            // Attribute arguments must be compile-time constants, so only the resource keys are
            // kept here. Name and Description look the keys up through StringResourceLoader on
            // every read. The text is therefore whatever the loader returns at that moment, not a
            // copy taken when the attribute was built.
            NameResourceKey=nameResourceKey;
            DescriptionResourceKey=descriptionResourceKey;
        }
        /// <summary>
        /// The description of the field source
        /// </summary>
        public override string Description => StringResourceLoader.Instance.FindString(DescriptionResourceKey);
		/// <summary>
        /// The resource key for the description of the field source
        /// </summary>
		public string DescriptionResourceKey { get; }
        /// <summary>
        /// The user-friendly name of the field source
        /// </summary>
		public override string Name => StringResourceLoader.Instance.FindString(NameResourceKey);
		/// <summary>
        /// The resource key of the user-friendly name of the field source
        /// </summary>
		public string NameResourceKey { get; }
	}
}
