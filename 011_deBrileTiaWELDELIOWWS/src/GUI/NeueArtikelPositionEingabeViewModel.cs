/*
 * Offers two commands for a list of article positions being entered, both acting on items whose
 * Item implements IHaveGuetepruefung: one picks a quality inspection from a selection dialog and
 * one clears it. Each command is created on first access and reused afterwards. The view model
 * only stores the passed items and never adds or removes entries.
 */
using System.Collections.Generic;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class NeueArtikelPositionEingabeViewModel : NotifyBase
    {
        public NeueArtikelPositionEingabeViewModel(IEnumerable<IArtikelPositionItemEditResult> items)
        {
            Items = items;
        }

        public IEnumerable<IArtikelPositionItemEditResult> Items { get; }


        RelayICommand<IArtikelPositionItemEditResult> _ClearGuetepruefungCommand;
        public ICommand ClearGuetepruefungCommand
        {
            get
            {
                if (_ClearGuetepruefungCommand is null)
                {
                    // Can run only when the parameter's Item has an inspection set. Running it
                    // sets all four inspection fields to null.
                    _ClearGuetepruefungCommand = new RelayICommand<IArtikelPositionItemEditResult>(p => p?.Item is IHaveGuetepruefung h && h.GuetePruefung is object, p =>
                    {
                        var item = (IHaveGuetepruefung)p.Item;
                        item.GueteGeprueft = null;
                        item.GueteGeprueftAm = null;
                        item.GuetePruefung = null;
                        item.GuetePruefungAm = null;
                    });
                }

                return _ClearGuetepruefungCommand;
            }
        }

        ICommand _SelectGuetepruefungCommand;
        public ICommand SelectGuetepruefungCommand
        {
            get
            {
                if (_SelectGuetepruefungCommand is null)
                {
                    // Can run for any item with that interface, even one that already has an
                    // inspection, which is then replaced.
                    _SelectGuetepruefungCommand = new RelayICommand<IArtikelPositionItemEditResult>(p => p?.Item is IHaveGuetepruefung, p =>
                    {
                        var addWindow = new GuetepruefungAuswahl();

                        // Cancelling the selection leaves the item untouched.
                        if (addWindow.ShowDialog() != true)
                        {
                            return;
                        }

                        var item = (IHaveGuetepruefung)p.Item;
                        // A newly chosen inspection is marked false rather than null, and both Am
                        // fields are cleared, so any earlier result does not carry over to the new
                        // text.
                        item.GueteGeprueft = false;
                        item.GueteGeprueftAm = null;
                        item.GuetePruefung = addWindow.SelectedItem.Text;
                        item.GuetePruefungAm = null;

                    });
                }

                return _SelectGuetepruefungCommand;
            }
        }
    }
}
