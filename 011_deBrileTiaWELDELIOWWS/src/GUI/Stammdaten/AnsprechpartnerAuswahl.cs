/*
 * Selection dialog for the contact persons of one given person. It is titled with the localized
 * "contactPerson" string, and its list behaviour comes from an AnsprechpartnerAuswahlInfo built
 * for that person.
 */
using de.BrileTia.Core.Data;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Controls;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

class AnsprechpartnerAuswahl<T> : AuswahlDialog<Ansprechpartner> where T : Person
{
    public AnsprechpartnerAuswahl(T person) : base(AppEx.AppFindString("contactPerson"))
    {
        AuswahlInfos = new de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos.AnsprechpartnerAuswahlInfo<T>(person);
    }

    /// <summary>
    /// Set once in the constructor, so the person cannot change for the dialog's lifetime.
    /// </summary>
    public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
}
