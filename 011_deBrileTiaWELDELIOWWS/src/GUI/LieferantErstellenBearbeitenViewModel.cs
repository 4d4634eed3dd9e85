/*
 * Provides the create/edit screen logic for a Lieferant. It adds set and clear commands for three
 * references: the request contact person, the request address and the default last print page.
 * Each reference is stored as an ID plus a display name, and the two are always written together.
 * The load query is widened with joins, so the display names arrive with the record. PreLoad drops
 * the tool list and Fachgebiet child view models, and PostLoad rebuilds them for the loaded
 * supplier's ID.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LieferantErstellenBearbeitenViewModel : PersonErstellenBearbeitenViewModel<Lieferant>
    {
        #region Fields

        /// <summary>
        /// Command fields are created on first access by their properties and then reused, so the
        /// bound view always gets the same instance.
        /// </summary>
        private RelayICommand _ClearAnfrageAnsprechpartnerCommand;
        private RelayICommand _ClearDefaultLastPrintPageCommand;
        private RelayICommand _ClearRequestAddressCommand;
        private LieferantFachgebietZuordnungViewModel _FachgebietZuordnung;
        private RelayICommand _SetAnfrageAnsprechpartnerCommand;
        private RelayICommand _SetDefaultLastPrintPageCommand;
        private RelayICommand _SetRequestAddressCommand;
        private WerkzeugListEditViewModel _Werkzeuge;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Can execute only while a contact person is set. It clears both the ID and its display
        /// name, so the screen never shows a name for a missing reference.
        /// </summary>
        public ICommand ClearAnfrageAnsprechpartnerCommand
        {
            get => _ClearAnfrageAnsprechpartnerCommand ?? (_ClearAnfrageAnsprechpartnerCommand = new RelayICommand(p => Item?.AnfrageAnsprechpartner != null, delegate (object p)
            {
                Item.AnfrageAnsprechpartner = null;
                Item.AnfrageAnsprechpartnerBezeichnung = null;
            })
            );
        }

        public ICommand ClearDefaultLastPrintPageCommand
        {
            get => _ClearDefaultLastPrintPageCommand ?? (_ClearDefaultLastPrintPageCommand = new RelayICommand(p => Item?.StandardLetztSeite != null, delegate (object p)
            {
                Item.StandardLetztSeite = null;
                Item.StandardLetztSeiteName = null;
            })
            );
        }

        public ICommand ClearRequestAddressCommand
        {
            get => _ClearRequestAddressCommand ?? (_ClearRequestAddressCommand = new RelayICommand(p => Item?.Anfrageadresse != null, delegate (object p)
            {
                Item.Anfrageadresse = null;
                Item.AnfrageadresseBezeichnung = null;
            }));
        }

        /// <summary>
        /// The setter raises PropertyChanged, so the view rebinds when PreLoad or PostLoad swaps
        /// the child view model.
        /// </summary>
        public LieferantFachgebietZuordnungViewModel FachgebietZuordnung
        {
            get => _FachgebietZuordnung;
            set
            {
                _FachgebietZuordnung = value;
                RaisePropertyChanged("FachgebietZuordnung");
            }
        }

        /// <summary>
        /// Can execute whenever a Lieferant is loaded. The selection dialog is scoped to that
        /// supplier's own contact persons. If the dialog is cancelled, the current values are left
        /// unchanged.
        /// </summary>
        public ICommand SetAnfrageAnsprechpartnerCommand
        {
            get
            {
                if (_SetAnfrageAnsprechpartnerCommand == null)
                {
                    _SetAnfrageAnsprechpartnerCommand = new RelayICommand(p => Item != null, delegate (object p)
                    {
                        AnsprechpartnerAuswahl<Lieferant> ansprechpartnerAuswahl = new AnsprechpartnerAuswahl<Lieferant>(Item);
                        if (ansprechpartnerAuswahl.ShowDialog() != true)
                        {
                            return;
                        }
                        Item.AnfrageAnsprechpartner = ansprechpartnerAuswahl.SelectedItem.ID;
                        Item.AnfrageAnsprechpartnerBezeichnung = ansprechpartnerAuswahl.SelectedItem.Bezeichnung;
                    });
                }
                return _SetAnfrageAnsprechpartnerCommand;
            }
        }

        /// <summary>
        /// Only a confirmed dialog changes the item. The form's ID and Bezeichnung are both copied,
        /// so the stored reference and the displayed name match.
        /// </summary>
        public ICommand SetDefaultLastPrintPageCommand
        {
            get
            {
                if (_SetDefaultLastPrintPageCommand == null)
                {
                    _SetDefaultLastPrintPageCommand = new RelayICommand(p => Item != null, delegate (object p)
                    {
                        DruckFormularAuswahl druckFormularAuswahl = new DruckFormularAuswahl();
                        if (druckFormularAuswahl.ShowDialog() == true)
                        {
                            Item.StandardLetztSeite = druckFormularAuswahl.Formular.ID;
                            Item.StandardLetztSeiteName = druckFormularAuswahl.Formular.Bezeichnung;
                        }
                    });
                }
                return _SetDefaultLastPrintPageCommand;
            }
        }

        /// <summary>
        /// Works like the contact person command, but picks one of the supplier's addresses and
        /// stores its ID and Bezeichnung.
        /// </summary>
        public ICommand SetRequestAddressCommand
        {
            get
            {
                if (_SetRequestAddressCommand == null)
                {
                    _SetRequestAddressCommand = new RelayICommand(p => Item != null, delegate (object p)
                    {
                        PersonenAdressAuswahl<Lieferant> personenAdressAuswahl = new PersonenAdressAuswahl<Lieferant>(Item);
                        if (personenAdressAuswahl.ShowDialog() != true)
                        {
                            return;
                        }
                        Item.Anfrageadresse = personenAdressAuswahl.SelectedItem.ID;
                        Item.AnfrageadresseBezeichnung = personenAdressAuswahl.SelectedItem.Bezeichnung;
                    });
                }
                return _SetRequestAddressCommand;
            }
        }

        public WerkzeugListEditViewModel Werkzeuge
        {
            get => _Werkzeuge;
            set
            {
                _Werkzeuge = value;
                RaisePropertyChanged("Werkzeuge");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Extends the base query twice in the same way. Each time it first appends a Bezeichnung
        /// column mapped onto the matching Lieferant display property, then left-joins the source
        /// table on its ID. Because the joins are LEFT joins, a supplier without a print page or
        /// contact person still loads, with a null name. Wrapping the previous Fields and From each
        /// time keeps the base columns and any earlier join.
        /// </summary>
        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            SelectBuilder searchItemcommand = base.GetSearchItemcommand(str);
            searchItemcommand.Fields = new FieldCollection(new ISelectField[]
            {
                searchItemcommand.Fields,
                Field.FromMappableObject<DruckFormular>("Bezeichnung", MappableObject.GetFieldByPropertyName<Lieferant>("StandardLetztSeiteName", false), true)
            });
            searchItemcommand.From = JoinBuilder.FromMappableObject<DruckFormular>(Join.Left, searchItemcommand.From, FieldComparer.FromMappableObject<DruckFormular, Lieferant>("ID", Operator.Equal, "StandardLetztSeite"));
            searchItemcommand.Fields = new FieldCollection(new ISelectField[]
            {
                searchItemcommand.Fields,
                Field.FromMappableObject<Ansprechpartner>("Bezeichnung", MappableObject.GetFieldByPropertyName<Lieferant>("AnfrageAnsprechpartnerBezeichnung", false), true)
            });
            searchItemcommand.From = JoinBuilder.FromMappableObject<Ansprechpartner>(Join.Left, searchItemcommand.From, FieldComparer.FromMappableObject<Ansprechpartner, Lieferant>("ID", Operator.Equal, "AnfrageAnsprechpartner"));
            return searchItemcommand;
        }

        /// <summary>
        /// Builds fresh child view models keyed by Item.ID after the base load step, so tools and
        /// Fachgebiet assignments belong to the supplier just loaded.
        /// </summary>
        protected override void PostLoad(Lieferant item)
        {
            base.PostLoad(item);
            Werkzeuge = new WerkzeugListEditViewModel(Item.ID, null);
            FachgebietZuordnung = new LieferantFachgebietZuordnungViewModel(Item.ID);
        }

        /// <summary>
        /// Clears the child view models before a load, so the view does not keep showing the
        /// previous supplier's tools and assignments while the next one loads.
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();
            Werkzeuge = null;
            FachgebietZuordnung = null;
        }

        /// <summary>
        /// Returns the ID chosen in LieferantAuswahl, prefilled with the search text, or null when
        /// the dialog is not confirmed.
        /// </summary>
        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            LieferantAuswahl lieferantAuswahl = new LieferantAuswahl();
            lieferantAuswahl.AuswahlInfos.ViewModel.SearchText = searchText;
            if (lieferantAuswahl.ShowDialog() == true)
            {
                return lieferantAuswahl.SelectedItem.ID;
            }
            return null;
        }

        #endregion Methods
    }
}
