/*
 * Extends a SelectBuilder by joining the TAngebotAuftrag table or the Ansprechpartner table onto
 * its current FROM source, optionally adding one selected column from the joined table. Each call
 * wraps whatever builder.From holds as the left side of a new JoinBuilder, so chained calls nest
 * their joins in call order. The ON condition comes from the mapped relation between the two
 * generic types, and every method returns the same builder.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class AngebotAuftragExtension
    {
        public static SelectBuilder AddAngebotAuftragJoin<TAngebotAuftrag, TTargetType>(this SelectBuilder builder, bool isOptional = false)
            where TAngebotAuftrag : AngebotAuftragBase
            where TTargetType : Core.Mapper.MappableObject
        {
            // isOptional picks a LEFT join, which keeps rows of the existing source that have no
            // match, instead of an INNER join, which drops them.
            builder.From = new JoinBuilder
            {
                Left = builder.From,
                Join = isOptional ? Join.Left : Join.Inner,
                Right = TableName.FromMappableObject<TAngebotAuftrag>(),
                On = FieldComparer.FromMappableRelation<TAngebotAuftrag, TTargetType>()
            };

            return builder;
        }

        public static SelectBuilder AddAngebotAuftragNummerSelectAndJoin<TAngebotAuftrag, TTargetType>(this SelectBuilder builder, string nameOfTargetNumberProperty, bool isOptional = false)
            where TAngebotAuftrag : AngebotAuftragBase
            where TTargetType : Core.Mapper.MappableObject
        {
            // The column "AngebotAuftragNummer" of TAngebotAuftrag is paired with
            // nameOfTargetNumberProperty, and the join that brings that table in is attached
            // afterwards.
            builder.GetFieldsAsFieldCollection().Add(Field.FromMappableObject<TAngebotAuftrag, TTargetType>("AngebotAuftragNummer"
                , nameOfTargetNumberProperty));

            AddAngebotAuftragJoin<TAngebotAuftrag, TTargetType>(builder, isOptional);
            return builder;
        }

        public static SelectBuilder AddAnsprechpartnerSelectAndJoin<T>(this SelectBuilder builder, string nameofNameProperty, bool isOptional = false) where T : AngebotAuftragBase
        {
            // This follows the same pattern with the Ansprechpartner table and its "Bezeichnung"
            // column; building the join step by step has the same effect as an initializer.
            builder.GetFieldsAsFieldCollection().Add(Field.FromMappableObject<Ansprechpartner, T>("Bezeichnung", nameofNameProperty));

            var joinBuilder = new JoinBuilder();
            joinBuilder.Left = builder.From;
            joinBuilder.Join = isOptional ? Join.Left : Join.Inner;
            joinBuilder.Right = TableName.FromMappableObject<Ansprechpartner>();
            joinBuilder.On = FieldComparer.FromMappableRelation<Ansprechpartner, T>();

            builder.From = joinBuilder;

            return builder;
        }
    }
}
