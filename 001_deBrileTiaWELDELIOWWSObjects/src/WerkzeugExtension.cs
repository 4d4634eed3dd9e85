using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Joins the Werkzeug table to a query so lists can show the tool's Bezeichnung instead of its
    /// ID.
    /// </summary>
    public static class WerkzeugExtension
    {
        /// <summary>
        /// Fügt einen Select und einen Join mit dem Objekt vom Typ <see cref="Werkzeug"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/>, von welchem der <paramref name="nameofJoinProperty"/> abstammt</typeparam>
        /// <param name="builder"></param>
        /// <param name="nameofJoinProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofNameProperty">Der Pfad zur Zielproperty, um den Namen nicht die Id zu erhalten</param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <returns></returns>
        public static SelectBuilder AddWerkzeugSelectAndJoin<T>(this SelectBuilder builder, String nameofJoinProperty, String nameofNameProperty, Boolean isOptional = false)
            where T : MappableObject
        {
            // Werkzeug.Bezeichnung is selected under the name given by nameofNameProperty on T, so
            // the value lands on that property of T when mapped.
            return QueryBuilderExtensions.AddSelectAndJoin<T, Werkzeug>(builder, isOptional, nameofJoinProperty, nameof(IWerkzeug.ID),
                Field.FromMappableObject<Werkzeug, T>(nameof(Werkzeug.Bezeichnung), nameofNameProperty));
        }
    }
}
