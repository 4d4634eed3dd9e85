/*
 * Shows an AssemblyMetadataAttribute as an about entry, using the metadata key as the name and the
 * metadata value as the value, both read from the attribute on each access.
 */
using System;
using System.Reflection;
using de.BrileTia.UI;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	public sealed class AboutAssemblyInfoFromAssemblyMetadataAttribute : AboutAssemblyInfoFromAttributeBase<AssemblyMetadataAttribute>
	{
		public AboutAssemblyInfoFromAssemblyMetadataAttribute(AssemblyMetadataAttribute attribute) : base(attribute)
		{ }

		public override String Name => this.Attribute.Key;
		public override Object Value => this.Attribute.Value;
	}
}
