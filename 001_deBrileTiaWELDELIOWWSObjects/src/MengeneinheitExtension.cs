/*
 * Extends a SelectBuilder so that a query for an object holding a unit ID also joins
 * Mengeneinheit. The join selects the unit name, and optionally the unit ID, under the field names
 * of the target object's properties. The one-type overload uses the same type twice. The two-type
 * overload builds both select fields and hands them to AddSelectAndJoinID.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Erweiterung für die Mengeneinheit im Query
    /// </summary>
    public static class MengeneinheitExtension
    {
        /// <summary>
        /// adds columns and joins from a query builder
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static SelectBuilder AddMengeneinheitSelectAndJoin<T>(
            this SelectBuilder builder,
            string mengeneinheitIDPropertyFieldName,
            string mengeneinheitBezeichnungPropertyName,
            bool addIDFieldSelect = true)
            where T : MappableObject
        {
            // Passing T for both type arguments resolves the ID property and the name property on
            // the same class.
            return builder.AddMengeneinheitSelectAndJoin<T, T>(mengeneinheitIDPropertyFieldName, mengeneinheitBezeichnungPropertyName, addIDFieldSelect);
        }

        /// <summary>
        /// adds columns and joins from a query builder
        /// </summary>
        /// <typeparam name="TParentObject"></typeparam>
        /// <typeparam name="TNested"></typeparam>
        /// <returns></returns>
        public static SelectBuilder AddMengeneinheitSelectAndJoin<TParentObject, TNested>(
            this SelectBuilder builder,
            string mengeneinheitIDPropertyFieldName,
            string mengeneinheitBezeichnungPropertyName,
            bool addIDFieldSelect = true)
            where TParentObject : MappableObject
            where TNested : MappableObject
        {
            // The ID property is resolved on TNested and the name property on TParentObject, so
            // the two may live in different classes. With addIDFieldSelect false this is null and
            // only the name is selected.
            ISelectField fieldID = addIDFieldSelect ? Field.FromMappableObject<Mengeneinheit>("ID", MappableObject.GetFieldByPropertyName<TNested>(mengeneinheitIDPropertyFieldName)) : null;

            // For instance, LieferscheinPosition with "MengeneinheitBezeichnung" selects
            // Mengeneinheit.Bezeichnung under that property's field, which its ToObject mapping
            // then reads.
            ISelectField fieldBezeichnung = Field.FromMappableObject<Mengeneinheit>("Bezeichnung", MappableObject.GetFieldByPropertyName<TParentObject>(mengeneinheitBezeichnungPropertyName));

            // The join uses the property named by mengeneinheitIDPropertyFieldName and passes both
            // prepared select fields, the ID one possibly null.
            return builder.AddSelectAndJoinID<TParentObject, TNested, Mengeneinheit, Mengeneinheit>(true, mengeneinheitIDPropertyFieldName, fieldID, fieldBezeichnung);
        }
    }
}
