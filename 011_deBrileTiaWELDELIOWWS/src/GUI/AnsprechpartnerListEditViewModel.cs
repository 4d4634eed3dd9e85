/*
 * Lists, creates and edits the Ansprechpartner rows that belong to one parent Person of type T, on
 * top of ListEditViewModelBase. Loading selects Ansprechpartner columns through the mapped
 * relation to T, limits them to the parent's ID and orders them by Bezeichnung. New entries and
 * edits both go through the AnsprechpartnerErstellenBearbeiten dialog, and a new entry is tied to
 * its parent through the parent's first primary key name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [de.BrileTia.WELDELIO.WWS.Testing.NoTest]
    class AnsprechpartnerListEditViewModel<T>
        : ListEditViewModelBase<Ansprechpartner, long>
        where T : Person
    {

        #region Public Constructors

        public AnsprechpartnerListEditViewModel(T parentElement)
        {
            Person = parentElement;
        }

        #endregion Public Constructors

        #region Public Properties

        public T Person { get; }

        /// <summary>
        /// Person is set once in the constructor and cannot be reassigned, so ParentID always
        /// follows this one Person's ID.
        /// </summary>
        protected override long? ParentID => Person.ID;

        #endregion Public Properties

        #region Protected Methods

        protected override bool InsertUsesAutoIncrementKey => true;

        protected override Ansprechpartner CreateDummyItem()
        {
            return new Ansprechpartner()
            {
                Bezeichnung = "Bezeichnung",
            };
        }

        protected override ItemEditResultWithItemCollection<Ansprechpartner> CreateNew()
        {
            var createWindow = new AnsprechpartnerErstellenBearbeiten();
            var showDialogResult = createWindow.ShowDialog();
            // A false or null dialog result returns null, so nothing is added.
            if (!(showDialogResult ?? false)) return null;
            // Links the new entry to its parent: the key name is taken from the first primary
            // value of Person, and the value is Person.ID.
            createWindow.Telefonnummer.Map(new Dictionary<string, object>()
            {
                { ((MappableObject)Person).GetPrimaryValues().FirstOrDefault().Key , Person.ID } ,
            });
            return createWindow.Telefonnummer;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            return new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<Ansprechpartner>(),
                From = JoinBuilder.FromMappableRelation<Ansprechpartner, T>(),
                Where = FieldValueComparer.FromMappableObject<T>("ID", Operator.Equal, Person.ID),
            };
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<Ansprechpartner>("Bezeichnung");
        }

        protected override InsertIntoBuilder GetInsertIntoCommand(Ansprechpartner item)
        {
            return base.GetInsertIntoCommand(item);
        }

        protected override ItemEditResult UpdateSelectedItem(ref Ansprechpartner item)
        {
            var editWindow = new AnsprechpartnerErstellenBearbeiten(item);
            var showDialogResult = editWindow.ShowDialog();
            // A null dialog result counts as false.
            return showDialogResult.GetValueOrDefault();
        }

        #endregion Protected Methods

    }
}
