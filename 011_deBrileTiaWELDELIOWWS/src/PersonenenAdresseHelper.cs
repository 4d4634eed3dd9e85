/*
 * Loads the default address of a person of type T. It joins T's table to the address table where
 * T's Standartadresse equals the address ID, filters by the person's ID, and maps the single row.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
    public static class PersonenenAdresseHelper
    {
        public static PersonenAdresse GetStandartAdresse<T>(long personenID) where T : Person
        {
            // Only the address table's columns are selected, so the row maps straight to
            // PersonenAdresse.
            return new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<PersonenAdresse>(),
                From = new JoinBuilder()
                {
                    Left = TableName.FromMappableObject<T>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<PersonenAdresse>(),
                    On = FieldComparer.FromMappableObject<T, PersonenAdresse>(nameof(Person.Standartadresse), Operator.Equal, "ID")
                },
                Where = FieldValueComparer.FromMappableObject<T>(nameof(Person.ID), Operator.Equal, personenID),
            }.SqlExecuteMapSingle<PersonenAdresse>();
        }
    }
}
