/*
 * Closes the generic text-block list editor over Angebot and TextbausteinInAngebot and offers only
 * a private parameterless constructor.
 */
using System.Diagnostics.CodeAnalysis;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    internal class TextbausteineBearbeitenDesignTimeViewModel : TextbausteinInListEditViewModel<Angebot, TextbausteinInAngebot>
    {
        private TextbausteineBearbeitenDesignTimeViewModel() : base()
        {

        }
    }
}
