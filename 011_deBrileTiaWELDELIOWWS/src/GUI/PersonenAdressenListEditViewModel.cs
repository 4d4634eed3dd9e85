/*
 * Lists a person's addresses with their country name, sorted by Bezeichnung, and creates or edits
 * them through the PersonenadresseErstellenBearbeiten dialog. T fixes the person type. The select
 * joins addresses to that type's table and filters on the person's ID. Inserts rely on an
 * auto-increment key, and a command copies an address text to the clipboard.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Testing.NoTest]
    class PersonenAdressenListEditViewModel<T> : ListEditViewModelBase<PersonenAdresse, long> where T : Person
    {
        public PersonenAdressenListEditViewModel(T person)
        {
            this.Person = person;
        }

        public T Person { get; }


        /// <summary>
        /// Tells the base class that the database generates the address key on insert.
        /// </summary>
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override long? ParentID => Person.ID;

        protected override ItemEditResultWithItemCollection<PersonenAdresse> CreateNew()
        {
            var addWindow = new PersonenadresseErstellenBearbeiten();
            addWindow.ShowDialog();

            // The result is read from DialogResult after the dialog has closed. Anything but true
            // returns null, and no address is created.
            if (addWindow.DialogResult != true)
            {
                return null;
            }
            // Links the new address to the person by mapping the person's ID under the name of the
            // person's first primary key.
            addWindow.Adresse.Map(new Dictionary<string, object> { { Person.GetPrimaryValues().FirstOrDefault().Key, Person.ID } });

            return addWindow.Adresse;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var command = new SelectBuilder();
            command.Fields = new FieldCollection
            {
                TableName.FromMappableObject<PersonenAdresse>(),
                Field.FromMappableObject<Land>(nameof(Land.Name), "LandName")
            };
            // The country is joined with a left join, so an address without a country is listed
            // with an empty country name.
            command.From = new JoinBuilder
            {
                Left = JoinBuilder.FromMappableRelation<PersonenAdresse, T>(Join.Inner),
                Join = Join.Left,
                Right = TableName.FromMappableObject<Land>(),
                On = FieldComparer.FromMappableRelation<Land, PersonenAdresse>()
            };
            // Combined with the inner join, this keeps only the addresses belonging to this
            // person.
            command.Where = FieldValueComparer.FromMappableObject<T>(nameof(Person.ID), Operator.Equal, Person.ID);

            return command;
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Bezeichnung), SortDirection.Ascending);
        }

        protected override InsertIntoBuilder GetInsertIntoCommand(PersonenAdresse item)
        {
            return base.GetInsertIntoCommand(item);
        }


        protected override ItemEditResult UpdateSelectedItem(ref PersonenAdresse item)
        {
            var updateWindow = new PersonenadresseErstellenBearbeiten(item);
            // Only a dialog result of true counts as an edit; false and null both give a not-true
            // result.
            return updateWindow.ShowDialog() == true;
        }

        RelayICommand<PersonenAdresse> _CopyToClipboardCommand;
        public ICommand CopyToClipboardCommand
        {
            get
            {
                if (_CopyToClipboardCommand is null)
                {
                    // Enabled for any non-null address. The copied text is whatever
                    // BuildAddressString produces.
                    _CopyToClipboardCommand = new RelayICommand<PersonenAdresse>(p => p is object, p =>
                        {
                            System.Windows.Clipboard.SetText(p.BuildAddressString());
                        }
                    );
                }

                return _CopyToClipboardCommand;
            }
        }

    }
}
