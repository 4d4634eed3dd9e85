/*
 * Declares a mappable, cloneable, change-notifying contract that holds a display name, a long ID
 * and an unsigned 64-bit permission value.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    using System;
    using System.ComponentModel;

    public interface IAnzeigeRecht : IMappableWWSObject, IMappable, INotifyPropertyChanged, ICloneable
    {
        string AnzeigeName { get; set; }
        long ID { get; set; }
        ulong Permission { get; set; }
    }
}
