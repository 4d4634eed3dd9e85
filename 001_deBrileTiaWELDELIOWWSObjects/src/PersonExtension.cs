using System;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Adds joins to person tables so that only a name, not an ID, has to be shown.
    /// </summary>
    public static class PersonExtension
    {
        /// <summary>
        /// Fügt einen Select und einen Join mit dem Objekt vom Typ <see cref="Kunde"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/>, von welchem der <paramref name="nameofJoinProperty"/> abstammt</typeparam>
        /// <param name="builder"></param>
        /// <param name="nameofJoinProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofNameProperty">Der Pfad zur Zielproperty, um den Namen nicht die Id zu erhalten</param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <returns></returns>
        public static SelectBuilder AddKundeSelectAndJoin<T>(this SelectBuilder builder, String nameofJoinProperty, String nameofNameProperty, Boolean isOptional = false)
            where T : MappableObject
        {
            // Joins the Kunde table through the shared person helper.
            return builder.AddPersonSelectAndJoin<T, Kunde>(nameofJoinProperty, nameofNameProperty, isOptional);
        }

        /// <summary>
        /// Fügt einen Select und einen Join mit dem Objekt vom Typ <see cref="Lieferant"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/>, von welchem der <paramref name="nameofJoinProperty"/> abstammt</typeparam>
        /// <param name="builder"></param>
        /// <param name="nameofJoinProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofNameProperty">Der Pfad zur Zielproperty, um den Namen nicht die Id zu erhalten</param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <returns></returns>
        public static SelectBuilder AddLieferantSelectAndJoin<T>(this SelectBuilder builder, String nameofJoinProperty, String nameofNameProperty, Boolean isOptional = false)
            where T : MappableObject
        {
            // Joins the Lieferant table through the shared person helper.
            return builder.AddPersonSelectAndJoin<T, Lieferant>(nameofJoinProperty, nameofNameProperty, isOptional);
        }

        /// <summary>
        /// Fügt einen Select und einen Join mit dem Objekt vom Type <see cref="Person"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/>, von welchem der <paramref name="nameofJoinProperty"/> abstammt</typeparam>
        /// <typeparam name="P">Der <see cref="Type"/> der zu verbindenden Person <see cref="Person"/></typeparam>
        /// <param name="builder"></param>
        /// <param name="nameofJoinProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofNameProperty">Der Pfad zur Zielproperty, um den Namen nicht die Id zu erhalten</param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <returns></returns>
        public static SelectBuilder AddPersonSelectAndJoin<T, P>(this SelectBuilder builder, String nameofJoinProperty, String nameofNameProperty, Boolean isOptional = false)
            where T : MappableObject
            where P : Person
        {
            // The Name column of P is selected under the name given by nameofNameProperty on T.
            builder
                .GetFieldsAsFieldCollection()
                .Add(Field.FromMappableObject<P, T>("Name", nameofNameProperty));

            // The current FROM part is wrapped as the left side, so every call adds one more join
            // onto the existing joins; calling it twice for the same table joins it twice.
            builder.From = new JoinBuilder()
            {
                Left = builder.From,
                Join = isOptional ? Join.Left : Join.Inner,
                Right = TableName.FromMappableObject<P>(),
                On = FieldComparer.FromMappableObject<T, P>(nameofJoinProperty, Operator.Equal, nameof(Person.ID))
            };

            return builder;
        }
    }
}
