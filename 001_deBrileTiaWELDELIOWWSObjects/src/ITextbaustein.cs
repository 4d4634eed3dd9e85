/*
 * Adds a read-only CanEdit flag to the Bezeichnung and Text pair.
 */
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface ITextbaustein: IBezeichnungBeschreibung,INotifyPropertyChanged
    {
        bool CanEdit { get; }
    }
}
