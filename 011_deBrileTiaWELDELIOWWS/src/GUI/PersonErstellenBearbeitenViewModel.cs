/*
 * Base view model for creating and editing a person of type T. It lazily builds an address list
 * editor and a contact-person list editor for the current Item. It offers commands that set or
 * clear the person's default address. Searches also match a person by ID or Name. After each load,
 * both child editors are dropped so they are rebuilt for the loaded person. A change of the
 * default address raises Item again so bindings on Item refresh.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI.Dialogs;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    abstract class PersonErstellenBearbeitenViewModel<T> : ErstellenBearbeitenViewModelBase<T>, IPersonenItemsViewModel<T> where T : Person, new()
    {
        #region Items

        /// <summary>
        /// The cached editor is created on the first read once Item exists; while Item is null the
        /// getter returns null and caches nothing.
        /// </summary>
        private PersonenAdressenListEditViewModel<T> _Adresse;
        
        /// <summary>
        /// ViewModel für die Personen-Adressen
        /// </summary>
        public PersonenAdressenListEditViewModel<T> Adressen
        {
            get
            {
                if (_Adresse == null && Item != null)
                {
                    _Adresse = new PersonenAdressenListEditViewModel<T>(Item);
                }
                return _Adresse;
            }
            set
            {
                // Setting null, as PostLoad does, drops the cached editor, and the next read
                // builds a new one for the current Item.
                _Adresse = value;
                RaisePropertyChanged("Adressen");
            }
        }

        /// <summary>
        /// Lazy and resettable in the same way as Adressen.
        /// </summary>
        private AnsprechpartnerListEditViewModel<T> _Ansprechpartner;
        public AnsprechpartnerListEditViewModel<T> Ansprechpartner
        {
            get
            {
                if (_Ansprechpartner == null && Item != null)
                {
                    _Ansprechpartner = new AnsprechpartnerListEditViewModel<T>(Item);
                }
                return _Ansprechpartner;
            }
            set
            {
                _Ansprechpartner = value;
                RaisePropertyChanged("Ansprechpartner");
            }
        }

        #endregion Items

        #region Command - SetDefaultAdresse

        /// <summary>
        /// Enabled only while the item has a default address; running it clears the default
        /// address.
        /// </summary>
        private RelayICommand _ClearDefaultAddressCommand;

        public ICommand ClearDefaultAddressCommand
        {
            get
            {
                if (_ClearDefaultAddressCommand == null)
                {
                    _ClearDefaultAddressCommand = new RelayICommand(
                        (p) =>
                        {
                            // Because T derives from Person, this is null only when Item itself is
                            // null, which disables the command.
                            Person person = Item as Person;

                            if (person == null)
                            {
                                return false;
                            }

                            return person.Standartadresse.HasValue;
                        },
                        (p) =>
                        {
                            // The ID and the cached address values are cleared together so they
                            // never disagree.
                            Item.Standartadresse = null;
                            Item.StandartAdresseValues = null;
                        });
                }

                return _ClearDefaultAddressCommand;
            }
        }

        private RelayICommand<PersonenAdresse> _SetDefaultAddressCommand;

        public ICommand SetDefaultAddressCommand
        {
            get
            {
                if (_SetDefaultAddressCommand == null)
                {
                    _SetDefaultAddressCommand = new RelayICommand<PersonenAdresse>(
                        (p) =>
                        {
                            // Enabled only for an item that is already stored in the database.
                            return Item != null && IsItemInsertedIntoDatabase;
                        },
                        (PersonenAdresse adresse) =>
                        {
                            // Without an address parameter the user picks one from the person's
                            // addresses; cancelling returns and leaves the current default
                            // unchanged.
                            if (adresse == null)
                            {
                                PersonenAdressAuswahl<T> auswahl = new PersonenAdressAuswahl<T>(Item);

                                if (auswahl.ShowDialog() != true)
                                {
                                    return;
                                }
                                adresse = auswahl.SelectedItem;
                            }
                            // The ID and the address values are set together, mirroring the clear
                            // command.
                            Item.Standartadresse = adresse.ID;
                            Item.StandartAdresseValues = adresse;
                        });
                }

                return _SetDefaultAddressCommand;
            }
        }

        #endregion Command - SetDefaultAdresse

        /// <summary>
        /// Reads from the person's view under the table name and turns the base condition into one
        /// alternative among three. A row matches when the base condition holds, or when its ID or
        /// its Name matches the search text. For example, "42" finds a person with ID 42 as well as
        /// a person whose name matches "42".
        /// </summary>
        protected override Data.SQL.Builder.SelectBuilder GetSearchItemcommand(string str)
        {
            Data.SQL.Builder.SelectBuilder cmd = base.GetSearchItemcommand(str);
            // The person's view (v + table) under the table's name also gives the load-only
            // columns: the default address and, for a supplier, the request address's name.
            cmd.From = ViewUnderTableName;
            cmd.Where = new Data.SQL.Builder.OrWhere
            {
                Data.SQL.Builder.LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("ID", str, true),
                cmd.Where as Data.SQL.Builder.IWhereBuilder,
                Data.SQL.Builder.LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>("Name", str, true),
            };
            return cmd;
        }

        protected override void PostLoad(T item)
        {
            base.PostLoad(item);
            // Without this reset, the lists would keep showing the addresses and contacts of the
            // previously loaded person.
            Adressen = null;
            Ansprechpartner = null;
        }

        protected override void ItemPropertyChanged(string name)
        {
            base.ItemPropertyChanged(name);
            // The address list's default mark binds to Item itself, so Item is raised again for
            // the mark to move to the new default address.
            if (name == nameof(Person.Standartadresse))
            {
                // Only a change of Standartadresse raises Item again; other property names pass
                // through to the base handler alone.
                RaisePropertyChanged(nameof(Item));
            }
        }
    }
}
