/*
 * Holds two selection descriptions for person records. PersonBaseAuswahlInfos is an abstract base
 * for lists driven by a PersonenListViewModel of a concrete person type; it shows number, name,
 * web site and the default address fields. PersonenAdresseAuswahlInfo shows the address rows that
 * PersonenAdressenListEditViewModel provides for one person. Both report the row's ID as the
 * selected value.
 */
using System.Collections.Generic;

using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

using System.Windows;
using System.Windows.Data;

using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    /// <summary>
    /// A concrete subclass fixes TPerson and passes the matching list view model. TPerson must have
    /// a parameterless constructor, unlike T in the address list below.
    /// </summary>
    abstract class PersonBaseAuswahlInfos<TPerson> : Metro.Dialogs.AuswahlInfos
        where TPerson : Person, new()
    {
        public PersonBaseAuswahlInfos(PersonenListViewModel<TPerson> viewModel)
            : base(viewModel)
        { }

        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// The address columns use nested paths through StandartAdresseValues; if that object is
        /// null, WPF leaves those cells empty instead of throwing. The column set is the same for
        /// every TPerson.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // The number column shows the raw ID, the same property used as the selected value.
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("number"),
                    "ID"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("name"),
                    "Name"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("webseite"),
                    "Webseite"),
                new AuswahlBaseColumnInfo(
                     AppEx.CurrentAppEx.FindString("defaultAddressName1"),
                    new Binding("StandartAdresseValues.Name1")),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("defaultAddressName2"),
                    new Binding("StandartAdresseValues.Name2")),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("defaultAddressName3"),
                    new Binding("StandartAdresseValues.Name3")),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("defaultAddressStreet"),
                    new Binding("StandartAdresseValues.Strasse")),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("defaultAddressPLZ"),
                    new Binding("StandartAdresseValues.PLZ")),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("defaultAddressPlace"),
                    new Binding("StandartAdresseValues.Ort"))
            };
        }
    }


    /// <summary>
    /// T only has to be a Person, so types without a parameterless constructor also work here.
    /// </summary>
    class PersonenAdresseAuswahlInfo<T> : Metro.Dialogs.AuswahlInfos
        where T : Person
    {
        /// <summary>
        /// The person is given to the view model, which provides that person's addresses as rows.
        /// </summary>
        public PersonenAdresseAuswahlInfo(T person)
            : base(new PersonenAdressenListEditViewModel<T>(person))
        { }

        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// Returns a new array of eight plain path columns on each call.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // The country column binds the loaded country name, empty for an address without a
            // country.
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("designation"),
                    "Bezeichnung"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("name1"),
                    "Name1"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("name2"),
                    "Name2"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("name3"),
                    "Name3"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("street"),
                    "Strasse"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("country"),
                    "LandName"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("postCode"),
                    "PLZ"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("place"),
                    "Ort")
            };
        }
    }
}
