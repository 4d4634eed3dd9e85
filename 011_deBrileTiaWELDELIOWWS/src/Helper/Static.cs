/*
 * Finds or creates the fixed placeholder customer or supplier. The template from
 * Person.GetStaticPerson is looked up by name and inserted only when no row with that name exists,
 * so repeated calls reuse one row.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;

namespace de.BrileTia.WELDELIO.WWS.Helper
{
    static class Static
    {
        public static Kunde GetStaticCustomer(this ICommandExecutor transaction)
        {
            return GetStaticPerson<Kunde>(transaction);
        }

        public static Lieferant GetStaticSupplier(this ICommandExecutor transaction)
        {
            return GetStaticPerson<Lieferant>(transaction);
        }

        private static T GetStaticPerson<T>(ICommandExecutor transaction) where T: Person
        {
            var p = Person.GetStaticPerson<T>();
            var q = new SelectBuilder
            {
                Fields = Field.FromMappableObject<T>(nameof(Person.ID)),
                From = TableName.FromMappableObject<T>(),
                Where = FieldValueComparer.FromMappableObject<T>(nameof(Person.Name), Operator.Equal, p.Name)
            };

            // ExecuteScalar yields null when no row matches, and ?? 0 turns that into the
            // not-found marker tested next.
            p.ID = transaction.ExecuteScalar<long?>(q) ?? 0;
            if (p.ID == 0)
            {
                // The return value of the insert becomes the ID of the returned person.
                p.ID = transaction.ExecuteNonQuery(p.ToInsertBuilder());
            }
            return p;
        }
    }
}
