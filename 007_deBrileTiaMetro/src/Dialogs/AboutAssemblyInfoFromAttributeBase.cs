/*
 * Base class for about entries that keep the attribute they were built from.
 */
using System;

namespace de.BrileTia.Metro.Dialogs
{

	public abstract class AboutAssemblyInfoFromAttributeBase<T> : AboutAssemblyInfo where T : Attribute
	{
		public AboutAssemblyInfoFromAttributeBase(T attribute)
		{
			this.Attribute = attribute;
		}

		public T Attribute { get; }
	}
}
