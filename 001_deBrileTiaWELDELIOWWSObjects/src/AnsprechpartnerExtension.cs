/*
 * Adds a join from the T property named by nameofJoinProperty onto Ansprechpartner.ID and selects
 * the contact's Bezeichnung into the T property named by nameofBezeichnungProperty; isOptional is
 * passed straight to AddSelectAndJoin.
 */
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class AnsprechpartnerExtension
    {
        public static SelectBuilder AddansprechpartnerSelectAndJoin<T>(this SelectBuilder builder, string nameofJoinProperty, string nameofBezeichnungProperty = null, bool isOptional = false) where T : Core.Mapper.MappableObject
        {
            return builder.AddSelectAndJoin<T, Ansprechpartner>(isOptional, nameofJoinProperty, nameof(Ansprechpartner.ID), new[] { Field.FromMappableObject<Ansprechpartner, T>(nameof(Ansprechpartner.Bezeichnung), nameofBezeichnungProperty) });
        }
    }
}
