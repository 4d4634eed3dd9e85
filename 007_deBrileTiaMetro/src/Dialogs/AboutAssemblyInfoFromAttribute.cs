/*
 * Turns any attribute into an about entry whose Name and Value come from delegates that receive
 * the entry itself, so both are computed again on every read. The string-name constructor wraps a
 * fixed name in such a delegate. The factory methods make the name a resource lookup by key, using
 * StringResourceLoader.Instance unless a loader is passed in.
 */
using System;
using de.BrileTia.Core.UI;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	public sealed class AboutAssemblyInfoFromAttribute<T> : AboutAssemblyInfoFromAttributeBase<T> where T : Attribute
	{

		private readonly Func<AboutAssemblyInfoFromAttribute<T>, String> getName;
		private readonly Func<AboutAssemblyInfoFromAttribute<T>, Object> getValue;

		public AboutAssemblyInfoFromAttribute(T attribute, Func<AboutAssemblyInfoFromAttribute<T>, String> getName, Func<AboutAssemblyInfoFromAttribute<T>, Object> getValue) : base(attribute)
		{
			this.getName = getName;
			this.getValue = getValue;
		}

		public AboutAssemblyInfoFromAttribute(T attribute, String name, Func<AboutAssemblyInfoFromAttribute<T>, Object> getValue) : this(attribute, (a) => name, getValue)
		{ }

		public override String Name => this.getName(this);
		public override Object Value => this.getValue(this);

		public static AboutAssemblyInfoFromAttribute<T> CreateWithNameFromResourceKey(T attribute, StringResourceLoaderBase stringResourceLoader, String resourceKey, Func<AboutAssemblyInfoFromAttribute<T>, Object> getValue)
		{
			// FindString runs on each Name read, not once here, so the name reflects whatever the
			// loader returns at that moment.
			return new AboutAssemblyInfoFromAttribute<T>(attribute, (a) => stringResourceLoader.FindString(resourceKey), getValue);
		}

		public static AboutAssemblyInfoFromAttribute<T> CreateWithNameFromResourceKey(T attribute, String resourceKey, Func<AboutAssemblyInfoFromAttribute<T>, Object> getValue)
		{
			return CreateWithNameFromResourceKey(attribute, StringResourceLoader.Instance, resourceKey, getValue);
		}
	}
}
