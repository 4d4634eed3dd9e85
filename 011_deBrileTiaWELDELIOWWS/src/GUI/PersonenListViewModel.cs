/*
 * Lists persons of type T, each joined with its default address. Searching matches person and
 * address columns, and rows are ordered by name instead of by primary key.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal abstract class PersonenListViewModel<T> : ListViewModelBase<T, long>
        where T : Person, new()
    {
        /// <summary>
        /// Any one match is enough: ID or Name of the person, or Name1, Name2, Name3, Strasse, PLZ
        /// or Ort of the address. These address columns are searchable only because
        /// GetBaseSelectCommand joins PersonenAdresse.
        /// </summary>
        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                return null;
            }

            OrWhere whereConditionCollection = new OrWhere();
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>(nameof(Person.ID), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>(nameof(Person.Name), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Name1), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Name2), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Name3), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Strasse), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.PLZ), SearchText, true));
            whereConditionCollection.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Ort), SearchText, true));
            return whereConditionCollection;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            SelectBuilder builder = new SelectBuilder();
            // All columns of the person table plus the six address columns that the search also
            // uses.
            builder.Fields = new FieldCollection()
            {
                TableName.FromMappableObject<T>(),
                FieldCollection.FromMappableObject<PersonenAdresse>
                (
                    nameof(PersonenAdresse.Name1),
                    nameof(PersonenAdresse.Name2),
                    nameof(PersonenAdresse.Name3),
                    nameof(PersonenAdresse.Strasse),
                    nameof(PersonenAdresse.PLZ),
                    nameof(PersonenAdresse.Ort)
                ),
            };
            // Joined on the default address only, so each person is one row; a left join keeps
            // persons that have no default address, with the address columns set to null.
            builder.From = JoinBuilder.FromMappableObject<T, PersonenAdresse>(Join.Left, nameof(Person.Standartadresse), Operator.Equal, nameof(PersonenAdresse.ID));
            return builder;
        }

        protected override Data.SQL.Builder.IOrderByBuilder GetDefaultOrderBy()
        {
            // Replaces the primary key order from the base class with an ascending order on Name.
            return OrderBy.FromMappableObject<T>(nameof(Person.Name), SortDirection.Ascending, true);
        }
    }
}
