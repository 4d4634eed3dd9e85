/*
 * Moves the seven address fields between IAdresse objects, column dictionaries and mapping
 * readers, and formats them as text. The IHaveAddress overloads of AddAdresse and CopyAdresseTo
 * unwrap Adresse and forward, so their null checks apply.
 */
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class IAdresseExtension
    {
        public static Dictionary<string, object> AddAdresse(this Dictionary<string, object> dic, IHaveAddress addrContainer)
        {
            return dic.AddAdresse(addrContainer.Adresse);
        }
        public static Dictionary<string, object> AddAdresse(this Dictionary<string, object> dic, IAdresse adr)
        {
            // A null address adds nothing and returns the same dictionary, so chained calls
            // continue.
            if (adr == null)
                return dic;

            foreach (var item in adr.GetValues(false))
            {
                // Dictionary.Add throws on a key that is already present, so adding an address
                // twice to one dictionary fails.
                dic.Add(item.Key, item.Value);
            }

            return dic;
        }

        public static string BuildAddressString(this IAdresse addr)
        {
            if (addr == null) return null;

            // Keeps only non-blank name and street values, trimmed and in order, so blank fields
            // leave no empty lines.
            var erg = new List<string>();
            if (!string.IsNullOrWhiteSpace(addr.Name1)) erg.Add(addr.Name1.Trim());
            if (!string.IsNullOrWhiteSpace(addr.Name2)) erg.Add(addr.Name2.Trim());
            if (!string.IsNullOrWhiteSpace(addr.Name3)) erg.Add(addr.Name3.Trim());
            if (!string.IsNullOrWhiteSpace(addr.Strasse)) erg.Add(addr.Strasse.Trim());


            // Land, PLZ and Ort share one space-joined line, e.g. "DE", "12345", "Stadt" gives "DE
            // 12345 Stadt"; it is omitted when all are blank.
            var ortzeile = new List<string>();
            if (!string.IsNullOrWhiteSpace(addr.Land)) ortzeile.Add(addr.Land.Trim());
            if (!string.IsNullOrWhiteSpace(addr.PLZ)) ortzeile.Add(addr.PLZ.Trim());
            if (!string.IsNullOrWhiteSpace(addr.Ort)) ortzeile.Add(addr.Ort.Trim());

            if (ortzeile.Count > 0)
            {
                erg.Add(string.Join(" ", ortzeile));
            }

            // An all-blank address yields an empty string, while a null address returned null
            // above.
            return string.Join(System.Environment.NewLine, erg);
        }


        public static void CopyAdresseTo(this IHaveAddress source, IHaveAddress target)
        {
            source.Adresse.CopyAdresseTo(target.Adresse);
        }
        public static void CopyAdresseTo(this IAdresse source, IHaveAddress target)
        {
            source.CopyAdresseTo(target.Adresse);
        }
        public static void CopyAdresseTo(this IAdresse source, IAdresse target)
        {
            // Either side null makes the copy a no-op.
            if (source == null || target == null) 
                return;

            target.Name1 = source.Name1;
            target.Name2 = source.Name2;
            target.Name3 = source.Name3;
            target.Strasse = source.Strasse;
            target.Land = source.Land;
            target.PLZ = source.PLZ;
            target.Ort = source.Ort;
        }
        public static void CopyAdresseTo(this IHaveAddress source, IAdresse target)
        {
            source.Adresse.CopyAdresseTo(target);
        }

        public static bool IsEmpty(this IAdresse addr)
        {
            // True only when every one of the seven fields is null, empty or whitespace.
            return string.IsNullOrWhiteSpace(addr.Name1) &&
                string.IsNullOrWhiteSpace(addr.Name2) &&
                string.IsNullOrWhiteSpace(addr.Name3) &&
                string.IsNullOrWhiteSpace(addr.Strasse) &&
                string.IsNullOrWhiteSpace(addr.Land) &&
                string.IsNullOrWhiteSpace(addr.PLZ) &&
                string.IsNullOrWhiteSpace(addr.Ort)
                ;
        }

        public static void MapAdresse(this IHaveAddress addrContainer, de.BrileTia.Core.Mapper.ColumnValueSource reader)
        {
            // Creates the Adresse on first use so Map always has an instance to fill.
            if (addrContainer.Adresse == null)
                addrContainer.Adresse = new Adresse();

            addrContainer.Adresse.Map(reader);
        }
    }
}
