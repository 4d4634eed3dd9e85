/*
 * Adds to a SelectBuilder a join from a referencing table to Artikel, and selects Artikel columns
 * into properties of a target type. All the overloads end in one of two AddSelectAndJoin calls.
 * One copies Bezeichnung, Versorgungsnummer and TeilKennzeichnung; the other copies only
 * Bezeichnung. Overloads with fewer type arguments use one type as both target and referencing
 * table, and those constrained to IArtikelInfo take the target property names from that interface.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public static class ArtikelExtension {
        /// <summary>
        /// Joins the nameofJoinProperty of TReferenceToArtikel to Artikel.ID. Each Field pairs an
        /// Artikel property with the TTarget property named by the matching argument. isOptional is
        /// passed on as the first argument of AddSelectAndJoin.
        /// </summary>
        public static SelectBuilder AddArtikelSelectAndJoin<TTarget, TReferenceToArtikel>(this SelectBuilder builder, string nameofJoinProperty, string nameofArtikelBezeichnung, string nameofArtikelVersorgungsnummer, string nameofArtikelTKZ, bool isOptional = false)
            where TTarget : MappableObject
            where TReferenceToArtikel : MappableObject
        {
            return builder.AddSelectAndJoin<TReferenceToArtikel, Artikel>(isOptional, nameofJoinProperty, nameof(Artikel.ID),
                    Field.FromMappableObject<Artikel, TTarget>(nameof(Artikel.Bezeichnung), nameofArtikelBezeichnung),
                    Field.FromMappableObject<Artikel, TTarget>(nameof(Artikel.Versorgungsnummer), nameofArtikelVersorgungsnummer),
                    Field.FromMappableObject<Artikel, TTarget>(nameof(Artikel.TeilKennzeichnung), nameofArtikelTKZ)
                );
        }

        public static SelectBuilder AddArtikelSelectAndJoin<TTarget>(this SelectBuilder builder, string nameofJoinProperty, string nameofArtikelBezeichnung, string nameofArtikelVersorgungsnummer, string nameofArtikelTKZ, bool isOptional = false)
            where TTarget : MappableObject
        {
            return builder.AddArtikelSelectAndJoin<TTarget, TTarget>(nameofJoinProperty, nameofArtikelBezeichnung, nameofArtikelVersorgungsnummer, nameofArtikelTKZ, isOptional);
        }

        /// <summary>
        /// Calls the next overload with T as both types; that overload supplies the IArtikelInfo
        /// property names and ends in the full overload above.
        /// </summary>
        public static SelectBuilder AddArtikelSelectAndJoin<T>(this SelectBuilder builder, string nameofJoinProperty, bool isOptional = false)
            where T : MappableObject, IArtikelInfo
        {
            return builder.AddArtikelSelectAndJoin<T, T>(nameofJoinProperty, isOptional);
        }

        public static SelectBuilder AddArtikelSelectAndJoin<T, TReferenceToArtikel>(this SelectBuilder builder, string nameofJoinProperty, bool isOptional = false)
            where T : MappableObject, IArtikelInfo
            where TReferenceToArtikel : MappableObject
        {
            return builder.AddArtikelSelectAndJoin<T, TReferenceToArtikel>(nameofJoinProperty, nameof(IArtikelInfo.ArtikelBezeichnung), nameof(IArtikelInfo.ArtikelVersorgungsnumer), nameof(IArtikelInfo.ArtikelTeilekennzeichnung), isOptional);
        }

        /// <summary>
        /// Selects only Bezeichnung, into the property named by nameofNameProperty, and joins from
        /// T itself.
        /// </summary>
        public static SelectBuilder AddArtikelSelectAndJoin<T>(this SelectBuilder builder, string nameofJoinProperty, string nameofNameProperty, bool isOptional = false)
            where T : MappableObject
        {
            return builder.AddSelectAndJoin<T, Artikel>(isOptional, nameofJoinProperty, nameof(Artikel.ID),
                    Field.FromMappableObject<Artikel, T>(nameof(Artikel.Bezeichnung), nameofNameProperty)
                );
        }
    }
}
