/*
 * Maps one row of table Artikel to an object holding the article's texts and numbers, storage
 * place, work-plan texts, quality-check text and creation and change stamps. Each setter stores
 * its value and raises PropertyChanged under the property name; the check-text setter also raises
 * under the column spelling. Only Lagerort limits its length, through the clamp helper; every
 * other text is stored as given. Several column strings differ from the property names, so the
 * attribute text must stay fixed when a property is renamed.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Extends MappableObjectID, which holds the ID that this class maps to column idArtikel.
    /// </summary>
    [TableName("Artikel")]									
    public class ArtikelBase : MappableObjectID, IHaveGuetePruefungBase, ICreateChangeInfo, IHaveArbeitsplan		
    {
        /// <summary>
        /// Backing fields: reference types start as null and value types as their defaults until a
        /// setter runs.
        /// </summary>
        private string _ArbeitsplanAnlagen;
        private string _ArbeitsplanBeschaffung;
        private string _ArbeitsplanBesonderePruefung;
        private string _ArbeitsplanDemontageMontage;
        private string _ArbeitsplanEndpruefung;
        private string _ArbeitsplanKennzeichnung;
        private string _ArbeitsplanOberflaeche;
        private string _ArbeitsplanSchweißenBearbeiten;
        private string _ArbeitsplanSonstiges;
        private string _ArbeitsplanVersand;
        private string _ArbeitsplanWareneingangspruefung;
        private string _Bezeichnung;
        private string _EAN;
        private bool _Endmontage;
        private DateTime _ErstelltAm;
        private long _ErstelltVonMitarbeiter;
        private string _Freitext;
        private System.Nullable<System.DateTime> _GeaendertAm;
        private System.Nullable<long> _GeaendertVonMitarbeiter;
        private string _GuetePruefung;
        private string _Lagerort;
        private System.Nullable<long> _MengeneinheitID;
        private string _Sachnummer;
        private System.Nullable<long> _StandartLieferant;
        private string _TeilKennzeichnung;
        private string _Versorgungsnummer;
        /// <summary>
        /// First of eleven work-plan text fields, repeated with the same column strings on
        /// AngebotAuftragPositionBase; none declares a length limit.
        /// </summary>
        [MappableAttribute("ArbeitsplanAnlagen")]		
        public string ArbeitsplanAnlagen
        {
            get
            {
                return _ArbeitsplanAnlagen;
            }
            set
            {
                _ArbeitsplanAnlagen = value;
                RaisePropertyChanged("ArbeitsplanAnlagen");
            }
        }
        [MappableAttribute("ArbeitsplanBeschaffung")]		
        public string ArbeitsplanBeschaffung
        {
            get
            {
                return _ArbeitsplanBeschaffung;
            }
            set
            {
                _ArbeitsplanBeschaffung = value;
                RaisePropertyChanged("ArbeitsplanBeschaffung");
            }
        }
        [MappableAttribute("ArbeitsplanBesonderePruefung")]		
        public string ArbeitsplanBesonderePruefung
        {
            get
            {
                return _ArbeitsplanBesonderePruefung;
            }
            set
            {
                _ArbeitsplanBesonderePruefung = value;
                RaisePropertyChanged("ArbeitsplanBesonderePruefung");
            }
        }
        [MappableAttribute("ArbeitsplanDemontageMontage")]		
        public string ArbeitsplanDemontageMontage
        {
            get
            {
                return _ArbeitsplanDemontageMontage;
            }
            set
            {
                _ArbeitsplanDemontageMontage = value;
                RaisePropertyChanged("ArbeitsplanDemontageMontage");
            }
        }
        [MappableAttribute("ArbeitsplanEndpruefung")]		
        public string ArbeitsplanEndpruefung
        {
            get
            {
                return _ArbeitsplanEndpruefung;
            }
            set
            {
                _ArbeitsplanEndpruefung = value;
                RaisePropertyChanged("ArbeitsplanEndpruefung");
            }
        }
        /// <summary>
        /// The column string ArbeitsplanKennzeichnun differs from the property name and is used the
        /// same way on AngebotAuftragPositionBase.
        /// </summary>
        [MappableAttribute("ArbeitsplanKennzeichnun")]		
        public string ArbeitsplanKennzeichnung
        {
            get
            {
                return _ArbeitsplanKennzeichnung;
            }
            set
            {
                _ArbeitsplanKennzeichnung = value;
                RaisePropertyChanged("ArbeitsplanKennzeichnung");
            }
        }
        [MappableAttribute("ArbeitsplanOberflaeche")]		
        public string ArbeitsplanOberflaeche
        {
            get
            {
                return _ArbeitsplanOberflaeche;
            }
            set
            {
                _ArbeitsplanOberflaeche = value;
                RaisePropertyChanged("ArbeitsplanOberflaeche");
            }
        }
        [MappableAttribute("ArbeitsplanSchweißenBearbeiten")]		
        public string ArbeitsplanSchweißenBearbeiten
        {
            get
            {
                return _ArbeitsplanSchweißenBearbeiten;
            }
            set
            {
                _ArbeitsplanSchweißenBearbeiten = value;
                RaisePropertyChanged("ArbeitsplanSchweißenBearbeiten");
            }
        }
        [MappableAttribute("ArbeitsplanSonstiges")]		
        public string ArbeitsplanSonstiges
        {
            get
            {
                return _ArbeitsplanSonstiges;
            }
            set
            {
                _ArbeitsplanSonstiges = value;
                RaisePropertyChanged("ArbeitsplanSonstiges");
            }
        }
        [MappableAttribute("ArbeitsplanVersand")]		
        public string ArbeitsplanVersand
        {
            get
            {
                return _ArbeitsplanVersand;
            }
            set
            {
                _ArbeitsplanVersand = value;
                RaisePropertyChanged("ArbeitsplanVersand");
            }
        }
        [MappableAttribute("ArbeitsplanWareneingangspruefung")]		
        public string ArbeitsplanWareneingangspruefung
        {
            get
            {
                return _ArbeitsplanWareneingangspruefung;
            }
            set
            {
                _ArbeitsplanWareneingangspruefung = value;
                RaisePropertyChanged("ArbeitsplanWareneingangspruefung");
            }
        }
        [MappableAttribute("Bezeichnung")]		
        public string Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged("Bezeichnung");
            }
        }
        /// <summary>
        /// Kept as a plain string; the setter checks neither its length nor its digits.
        /// </summary>
        [MappableAttribute("EAN")]		
        public string EAN
        {
            get
            {
                return _EAN;
            }
            set
            {
                _EAN = value;
                RaisePropertyChanged("EAN");
            }
        }
        [MappableAttribute("Endmontage")]		
        public bool Endmontage
        {
            get
            {
                return _Endmontage;
            }
            set
            {
                _Endmontage = value;
                RaisePropertyChanged("Endmontage");
            }
        }
        /// <summary>
        /// Non-nullable, so an article whose creation time was never set holds DateTime.MinValue.
        /// Nothing in this class fills it or ErstelltVonMitarbeiter.
        /// </summary>
        [MappableAttribute("ErstelltAm")]		
        public DateTime ErstelltAm
        {
            get
            {
                return _ErstelltAm;
            }
            set
            {
                _ErstelltAm = value;
                RaisePropertyChanged("ErstelltAm");
            }
        }
        /// <summary>
        /// Maps to column ErstelltVon. As a plain long it reads 0 until set, while the matching
        /// change field below is nullable.
        /// </summary>
        [MappableAttribute("ErstelltVon")]		
        public long ErstelltVonMitarbeiter
        {
            get
            {
                return _ErstelltVonMitarbeiter;
            }
            set
            {
                _ErstelltVonMitarbeiter = value;
                RaisePropertyChanged("ErstelltVonMitarbeiter");
            }
        }
        [MappableAttribute("Freitext")]		
        public string Freitext
        {
            get
            {
                return _Freitext;
            }
            set
            {
                _Freitext = value;
                RaisePropertyChanged("Freitext");
            }
        }
        /// <summary>
        /// Nullable, unlike the creation pair, so it can stay null; nothing in this class sets it.
        /// </summary>
        [MappableAttribute("GeaendertAm")]		
        public System.Nullable<System.DateTime> GeaendertAm
        {
            get
            {
                return _GeaendertAm;
            }
            set
            {
                _GeaendertAm = value;
                RaisePropertyChanged("GeaendertAm");
            }
        }
        /// <summary>
        /// The column string GeandertVon is spelled differently from the property and must be kept
        /// as it is.
        /// </summary>
        [MappableAttribute("GeandertVon")]		
        public System.Nullable<long> GeaendertVonMitarbeiter
        {
            get
            {
                return _GeaendertVonMitarbeiter;
            }
            set
            {
                _GeaendertVonMitarbeiter = value;
                RaisePropertyChanged("GeaendertVonMitarbeiter");
            }
        }
        /// <summary>
        /// Not virtual, so a subclass can hide it but not override it. The setter raises the
        /// property name and then the column name Guetepruefung, so listeners on either spelling
        /// are notified on each set.
        /// </summary>
        [MappableAttribute("Guetepruefung")]		
        public string GuetePruefung
        {
            get
            {
                return _GuetePruefung;
            }
            set
            {
                _GuetePruefung = value;
                RaisePropertyChanged("GuetePruefung");
                // Bug - RaisePropertyChanged wird vom MappableObject auf den Spaltennamen aufegrufen
                RaisePropertyChanged("Guetepruefung");
            }
        }
        /// <summary>
        /// Supplies column idArtikel for the inherited ID; storage stays in the base and no
        /// notification is raised here.
        /// </summary>
        [MappableAttribute("idArtikel")]		
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        /// <summary>
        /// The only length-limited text in this class. The setter runs the clamp helper, which
        /// finds the 128-character limit from this attribute by the name Lagerort, so the string in
        /// the setter must match the property name.
        /// </summary>
        [MappableAttribute("Lagerort", MaxStringLength=128)]		
        public string Lagerort
        {
            get
            {
                return _Lagerort;
            }
            set
            {
                _Lagerort = value.ClampStringLengthToMappableMaxLength(this, "Lagerort");
                RaisePropertyChanged("Lagerort");
            }
        }
        /// <summary>
        /// Maps to column Mengeneinheit. Changing it leaves Artikel.MengeneinheitBezeichnung as
        /// loaded.
        /// </summary>
        [MappableAttribute("Mengeneinheit")]		
        public System.Nullable<long> MengeneinheitID
        {
            get
            {
                return _MengeneinheitID;
            }
            set
            {
                _MengeneinheitID = value;
                RaisePropertyChanged("MengeneinheitID");
            }
        }
        [MappableAttribute("Sachnummer")]		
        public string Sachnummer
        {
            get
            {
                return _Sachnummer;
            }
            set
            {
                _Sachnummer = value;
                RaisePropertyChanged("Sachnummer");
            }
        }
        /// <summary>
        /// Maps to column StandartLieferant with that spelling; it is nullable, so it may be empty.
        /// </summary>
        [MappableAttribute("StandartLieferant")]		
        public System.Nullable<long> StandartLieferant
        {
            get
            {
                return _StandartLieferant;
            }
            set
            {
                _StandartLieferant = value;
                RaisePropertyChanged("StandartLieferant");
            }
        }
        [MappableAttribute("TeilKennzeichnung")]		
        public string TeilKennzeichnung
        {
            get
            {
                return _TeilKennzeichnung;
            }
            set
            {
                _TeilKennzeichnung = value;
                RaisePropertyChanged("TeilKennzeichnung");
            }
        }
        [MappableAttribute("Versorgungsnummer")]		
        public string Versorgungsnummer
        {
            get
            {
                return _Versorgungsnummer;
            }
            set
            {
                _Versorgungsnummer = value;
                RaisePropertyChanged("Versorgungsnummer");
            }
        }		
    }
}
