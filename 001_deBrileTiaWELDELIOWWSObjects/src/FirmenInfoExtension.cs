/*
 * Adds a join from the T property named by nameofJoinProperty onto FirmenInfo.ID and selects
 * FirmenInfo.Name into the T property named by nameofNameProperty; isOptional is forwarded
 * unchanged.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class FirmenInfoExtension
    {
        public static SelectBuilder AddfirmeninfoSelectAndJoin<T>(this SelectBuilder builder, string nameofJoinProperty, string nameofNameProperty, bool isOptional = false) where T : MappableObject
        {
            return builder.AddSelectAndJoin<T, FirmenInfo>(isOptional, nameofJoinProperty, nameof(FirmenInfo.ID), new ISelectField[] { Field.FromMappableObject<FirmenInfo, T>(nameof(FirmenInfo.Name), nameofNameProperty) });
        }
    }
}
