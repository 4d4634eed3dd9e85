/*
 * Describes a selection list of the contact persons of one person record of type T. It has five
 * plain columns for designation and contact numbers.
 */
using System.Collections.Generic;

using de.BrileTia.Metro.Dialogs;

using System.Windows;

using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Converter;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    class AnsprechpartnerAuswahlInfo<T> : Metro.Dialogs.AuswahlInfos where T : Person
    {
        /// <summary>
        /// The person is handed to AnsprechpartnerListEditViewModel, which supplies the rows; this
        /// class keeps no reference of its own.
        /// </summary>
        public AnsprechpartnerAuswahlInfo(T person)
            : base(new AnsprechpartnerListEditViewModel<T>(person))
        { }

        /// <summary>
        /// Selection yields the contact's ID.
        /// </summary>
        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// Every column binds a plain property path without a converter, so values appear as
        /// stored.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("designation"),
                    "Bezeichnung"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("phoneNumbers"),
                    "Telefon"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("eMail"),
                    "EMail"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("fax"),
                    "Fax"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("mobile"),
                    "Mobil")
            };
        }

    }
}
