/*
 * Pairs a Bezeichnung with a Text and requires PropertyChanged notification from implementers.
 */
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IBezeichnungBeschreibung: INotifyPropertyChanged
    {
        string Bezeichnung { get; set; }
        string Text { get; set; }
    }
}
