using System;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	public abstract class AboutAssemblyInfo : IAboutAssemblyInfo
	{
		public abstract String Name { get; }
		public abstract Object Value { get; }

		public Int32 CompareTo(Object obj)
		{
			return this.CompareTo(obj as IAboutAssemblyInfo);
		}

		public Int32 CompareTo(IAboutAssemblyInfo other)
		{
			if (other == null)
			{
				return Int32.MinValue;
			}

			return this.Name.CompareTo(other.Name);
		}
	}
}
