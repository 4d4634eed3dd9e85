/*
 * View model for creating or editing a person's address. It offers a country list with a "create
 * new" entry, and any country added through that list becomes the address's country.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

class PersonenadresseErstellenBearbeitenViewModel : NotifyBase
{
    private LandListEditViewModel _LandListe;

    public PersonenadresseErstellenBearbeitenViewModel(PersonenAdresse adr)
    {
        Item = adr;
    }

    public PersonenAdresse Item { get; }

    /// <summary>
    /// Built on first read with the create-new entry, and its handler is attached once because
    /// later reads return the same instance.
    /// </summary>
    public LandListEditViewModel LandListe
    {
        get
        {
            if (_LandListe is null)
            {
                _LandListe = new LandListEditViewModel();
                _LandListe.AddCreateNewEntryEntry();

                _LandListe.ItemAddedEvent += LandListe_ItemAdded;
            }

            return _LandListe;
        }
    }

    private void LandListe_ItemAdded(object sender, Land e)
    {
        // The address stores the country's Kuerzel, not the Land object.
        Item.Land = e.Kuerzel;
    }
}
