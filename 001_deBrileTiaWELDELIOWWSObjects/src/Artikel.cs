/*
 * Extends the article with two counts and two display names that are read together with the
 * article row.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.Collection;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Article with extra read-only figures; every added property is Direction = MapDirection.ToObject,
    /// so it is loaded but never written back.
    /// </summary>
    public class Artikel : ArtikelBase			
    {
        private int _AnzahlOberartikel;
        private int _AnzahlUnterartikel;
        private string _MengeneinheitBezeichnung;
        private string _StandartLieferantName;

        /// <summary>
        /// Number of top items
        /// </summary>	
        [MappableAttribute("AnzahlOberartikel", Direction = MapDirection.ToObject)]		
        public int AnzahlOberartikel
        {
            get
            {
                return _AnzahlOberartikel;
            }
            set
            {
                _AnzahlOberartikel = value;
                RaisePropertyChanged("AnzahlOberartikel");
            }
        }
        /// <summary>
        /// Number of lower items
        /// </summary>	
        [MappableAttribute("AnzahlUnterartikel", Direction = MapDirection.ToObject)]		
        public int AnzahlUnterartikel
        {
            get
            {
                return _AnzahlUnterartikel;
            }
            set
            {
                _AnzahlUnterartikel = value;
                RaisePropertyChanged("AnzahlUnterartikel");
            }
        }
        /// <summary>
        /// Unit description 
        /// </summary>	
        [MappableAttribute("MengeneinheitBezeichnung", Direction = MapDirection.ToObject)]		
        public string MengeneinheitBezeichnung
        {
            get
            {
                return _MengeneinheitBezeichnung;
            }
            set
            {
                _MengeneinheitBezeichnung = value;
                RaisePropertyChanged("MengeneinheitBezeichnung");
            }
        }
        /// <summary>
        /// This value and MengeneinheitBezeichnung are not updated when MengeneinheitID or
        /// StandartLieferant change on ArtikelBase; those setters only store and notify, so these
        /// keep their loaded values.
        /// </summary>
        [MappableAttribute("StandartLieferantName", Direction = MapDirection.ToObject)]		
        public string StandartLieferantName
        {
            get
            {
                return _StandartLieferantName;
            }
            set
            {
                _StandartLieferantName = value;
                RaisePropertyChanged("StandartLieferantName");
            }
        }
    }
}
