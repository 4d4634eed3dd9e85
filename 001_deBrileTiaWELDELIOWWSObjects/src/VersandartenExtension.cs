using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Joins the Versandart table to a query so lists can show the shipping method's Bezeichnung
    /// instead of its ID.
    /// </summary>
    public static class VersandartenExtension
    {
        /// <summary>
        /// Fügt einen Select und einen Join mit dem Objekt vom Typ <see cref="Versandart"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/>, von welchem der <paramref name="nameofJoinProperty"/> abstammt</typeparam>
        /// <param name="builder"></param>
        /// <param name="nameofJoinProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofNameProperty">Der Pfad zur Zielproperty, um den Namen nicht die Id zu erhalten</param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <returns></returns>
        public static SelectBuilder AddVersandartenSelectAndJoin<T>(this SelectBuilder builder, String nameofJoinProperty, String nameofNameProperty, Boolean isOptional = false)
            where T : MappableObject
        {
            // Versandart.Bezeichnung is selected under the name given by nameofNameProperty on T;
            // with isOptional false, rows without a shipping method drop out of the result.
            return QueryBuilderExtensions.AddSelectAndJoin<T, Versandart>(builder, isOptional, nameofJoinProperty, nameof(IVersandart.ID),
                Field.FromMappableObject<Versandart, T>(nameof(Versandart.Bezeichnung), nameofNameProperty));
        }
    }
}
