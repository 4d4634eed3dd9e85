/*
 * Combines mapping, change notification and cloning. It adds a typed Clone<T>, copying of WWS
 * properties from a source, an identifying value and message-item setup.
 */
using de.BrileTia.Core.Mapper;
using System;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IMappableWWSObject: IMappable, INotifyPropertyChanged, ICloneable
	{
        bool IsMessageItem { get; }
        T Clone<T>() where T: IMappableWWSObject;
        void UpdateWWSProperties(IMappableWWSObject source);
        object GetIdentifyingValue();
        void InitAsMessageItem(string message);
	}
}
