using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// A <see cref="MappableObject"/> that tells of its property changes.
	/// </summary>
	[Serializable]
	public abstract class MappableNotifyBase : MappableObject, INotifyPropertyChanged
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void RaisePropertyChanged([CallerMemberName] string name = "")
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
