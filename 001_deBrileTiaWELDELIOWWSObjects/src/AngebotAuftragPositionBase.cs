/*
 * Holds one line of an offer or an order, stored in table AngebotAuftragPosition. It adds links to
 * both parent documents, work-plan texts, quality-check state and delivery details to the
 * inherited article and calculation data. Every setter stores its value and then raises
 * PropertyChanged under the property's own name, so listeners read the new value. The
 * quality-check members act as a unit: null check text clears the flag and both dates, new text
 * turns an unset flag into false, and a flag of true stamps the check date once.
 * SetValuesFromAngebotOrAuftrag ties the line to its parent and fills the order fields only for an
 * order.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Inherits from ArtikelPositionKalkulationBase, so mapping a row that carries a KalkulationID
    /// also maps this line's calculation from the same column source.
    /// </summary>
    [TableName("AngebotAuftragPosition")]								
    public class AngebotAuftragPositionBase : ArtikelPositionKalkulationBase, IHaveForeignPosition, IHaveAnfragemenge, IHaveVerpackungsstufe, IHaveArbeitsplanWithArtikelReference		
    {
        /// <summary>
        /// Backing fields, each written only through its own property; the quality-check setters
        /// change one another's values through those properties, so every such change still raises
        /// its notification.
        /// </summary>
        private System.Nullable<int> _Anfragemenge;
        private System.Nullable<long> _AngebotID;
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
        private bool _AuftragErhalten;
        private System.Nullable<long> _AuftragID;
        private System.Nullable<System.DateTime> _ExcpectedDateOfDelivery;
        private string _Fremdposition;
        private System.Nullable<System.DateTime> _GueltigBis;
        private System.Nullable<bool> _GueteGeprueft;
        private System.Nullable<System.DateTime> _GueteGeprueftAm;
        private System.Nullable<System.DateTime> _GuetepruefungAm;
        private string _LieferzeitTage;
        private AuftragPositonStatus _Produktionsstatus;
        private System.Nullable<long> _UebernommenVonLieferantenAnfrage;
        private string _Verpackungsstufe;
        private string _ZwischenlagerOrt;
        [MappableAttribute("Anfragemenge")]		
        public System.Nullable<int> Anfragemenge
        {
            get
            {
                return _Anfragemenge;
            }
            set {
                _Anfragemenge = value;
                RaisePropertyChanged("Anfragemenge");
            }
        }
        /// <summary>
        /// Foreign key to AngebotBase.ID under column Angebot. SetValuesFromAngebotOrAuftrag fills
        /// it for both parent kinds; for an order it copies the order's own AngebotID, which may be
        /// null.
        /// </summary>
        [MappableAttribute("Angebot")]			
        [RelationAttribute(typeof(AngebotBase), "ID")]			
        public System.Nullable<long> AngebotID
        {
            get
            {
                return _AngebotID;
            }
            set {
                _AngebotID = value;
                RaisePropertyChanged("AngebotID");
            }
        }
        /// <summary>
        /// First of eleven free-text work-plan fields, with the same names and column strings as on
        /// ArtikelBase; none of them declares a length limit or clamps its value.
        /// </summary>
        [MappableAttribute("ArbeitsplanAnlagen")]		
        public string ArbeitsplanAnlagen
        {
            get
            {
                return _ArbeitsplanAnlagen;
            }
            set {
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
            set {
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
            set {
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
            set {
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
            set {
                _ArbeitsplanEndpruefung = value;
                RaisePropertyChanged("ArbeitsplanEndpruefung");
            }
        }
        /// <summary>
        /// The column string ArbeitsplanKennzeichnun differs from the property name and is the same
        /// string ArtikelBase uses, so keep the attribute text unchanged when renaming the
        /// property.
        /// </summary>
        [MappableAttribute("ArbeitsplanKennzeichnun")]		
        public string ArbeitsplanKennzeichnung
        {
            get
            {
                return _ArbeitsplanKennzeichnung;
            }
            set {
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
            set {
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
            set {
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
            set {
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
            set {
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
            set {
                _ArbeitsplanWareneingangspruefung = value;
                RaisePropertyChanged("ArbeitsplanWareneingangspruefung");
            }
        }
        /// <summary>
        /// Set to true by SetValuesFromAngebotOrAuftrag when the parent is an order; nothing in
        /// this class sets it back to false.
        /// </summary>
        [MappableAttribute("AuftragErhalten")]		
        public bool AuftragErhalten
        {
            get
            {
                return _AuftragErhalten;
            }
            set {
                _AuftragErhalten = value;
                RaisePropertyChanged("AuftragErhalten");
            }
        }
        /// <summary>
        /// Foreign key to AuftragBase.ID under column Auftrag; SetValuesFromAngebotOrAuftrag leaves
        /// it untouched when the parent is an offer.
        /// </summary>
        [MappableAttribute("Auftrag")]			
        [RelationAttribute(typeof(AuftragBase), "ID")]			
        public System.Nullable<long> AuftragID
        {
            get
            {
                return _AuftragID;
            }
            set {
                _AuftragID = value;
                RaisePropertyChanged("AuftragID");
            }
        }
        [MappableAttribute("ExcpectedDateOfDelivery")]		
        public System.Nullable<System.DateTime> ExcpectedDateOfDelivery
        {
            get
            {
                return _ExcpectedDateOfDelivery;
            }
            set {
                _ExcpectedDateOfDelivery = value;
                RaisePropertyChanged("ExcpectedDateOfDelivery");
            }
        }
        /// <summary>
        /// The attribute declares a 45-character limit, but this setter stores the value as given,
        /// without the clamp call that LieferzeitTage uses.
        /// </summary>
        [MappableAttribute("Fremdposition", MaxStringLength=45)]		
        public string Fremdposition
        {
            get
            {
                return _Fremdposition;
            }
            set {
                _Fremdposition = value;
                RaisePropertyChanged("Fremdposition");
            }
        }
        [MappableAttribute("GueltigBis")]		
        public System.Nullable<System.DateTime> GueltigBis
        {
            get
            {
                return _GueltigBis;
            }
            set {
                _GueltigBis = value;
                RaisePropertyChanged("GueltigBis");
            }
        }				
        [MappableAttribute("GueteGeprueft")]		
        public System.Nullable<bool> GueteGeprueft
        {
            get
            {
                return _GueteGeprueft;
            }
            set {
                _GueteGeprueft = value;
                // Raised before any date stamp, so listeners on GueteGeprueft still see the
                // previous GueteGeprueftAm at that moment.
                RaisePropertyChanged("GueteGeprueft");
                
                // A stamp is made only on true while no date is stored. False or null leave the
                // date alone, and a later true keeps the first stamp. The stamp is local time from
                // DateTime.Now.
                if (value == true)
                {
                    if (GueteGeprueftAm == null)
                    {
                        GueteGeprueftAm = DateTime.Now;
                    }
                }
            }
        }
        [MappableAttribute("GueteGeprueftAm")]		
        public System.Nullable<System.DateTime> GueteGeprueftAm
        {
            get
            {
                return _GueteGeprueftAm;
            }
            set {
                _GueteGeprueftAm = value;
                RaisePropertyChanged("GueteGeprueftAm");
            }
        }
        /// <summary>
        /// Keeps the flag and both dates consistent with the check text. The base setter runs
        /// first, so the new text is in place before the follow-up assignments run.
        /// </summary>
        public override string GuetePruefung
        {
            get
            {
                return base.GuetePruefung;
            }
            set {
                base.GuetePruefung = value;
                
                // Null text clears all three dependent values. GueteGeprueft is cleared before
                // GueteGeprueftAm, and a null flag makes no stamp, so the date ends as null. An
                // empty string is not null and takes the other branch.
                if (value == null)
                {
                    GuetePruefungAm = null;
                    GueteGeprueft = null;
                    GueteGeprueftAm = null;
                }
                else if (GueteGeprueft == null)
                {
                    // Text without a flag marks the check as pending, and false makes no stamp. An
                    // existing true or false is kept, so changing the text does not reset a
                    // finished check.
                    GueteGeprueft = false;
                }
            }
        }
        /// <summary>
        /// The column is GuetepruefungAm, while the property and its notification use
        /// GuetePruefungAm. In this class it is only ever cleared, by the GuetePruefung setter.
        /// </summary>
        [MappableAttribute("GuetepruefungAm")]		
        public System.Nullable<System.DateTime> GuetePruefungAm
        {
            get
            {
                return _GuetepruefungAm;
            }
            set {
                _GuetepruefungAm = value;
                RaisePropertyChanged("GuetePruefungAm");
            }
        }
        /// <summary>
        /// Supplies column idAngebotAuftragPosition for the inherited ID; the base stores the value
        /// and no notification is raised here.
        /// </summary>
        [MappableAttribute("idAngebotAuftragPosition")]		
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set {
                base.ID = value;
            }
        }
        /// <summary>
        /// Delivery time is kept as text, not a number, and passes through the clamp helper with
        /// this attribute's 45-character limit.
        /// </summary>
        [MappableAttribute("LieferzeitTage", MaxStringLength=45)]		
        public string LieferzeitTage
        {
            get
            {
                return _LieferzeitTage;
            }
            set {
                // The helper is given the property name as a string, so that string must match the
                // property if either is renamed.
                _LieferzeitTage = value.ClampStringLengthToMappableMaxLength(this, "LieferzeitTage");
                RaisePropertyChanged("LieferzeitTage");
            }
        }
        [MappableAttribute("Produktionsstatus")]		
        public AuftragPositonStatus Produktionsstatus
        {
            get
            {
                return _Produktionsstatus;
            }
            set {
                _Produktionsstatus = value;
                RaisePropertyChanged("Produktionsstatus");
            }
        }
        [MappableAttribute("idAngebotPositionLieferantenAnfrage")]		
        public System.Nullable<long> UebernommenVonLieferantenAnfrage
        {
            get
            {
                return _UebernommenVonLieferantenAnfrage;
            }
            set {
                _UebernommenVonLieferantenAnfrage = value;
                RaisePropertyChanged("UebernommenVonLieferantenAnfrage");
            }
        }
        [MappableAttribute("Verpackungsstufe", MaxStringLength=64)]		
        public string Verpackungsstufe
        {
            get
            {
                return _Verpackungsstufe;
            }
            set {
                // Same lookup as LieferzeitTage, here with the 64-character limit of this
                // attribute.
                _Verpackungsstufe = value.ClampStringLengthToMappableMaxLength(this, "Verpackungsstufe");
                RaisePropertyChanged("Verpackungsstufe");
            }
        }
        [MappableAttribute("ZwischenlagerOrt")]		
        public string ZwischenlagerOrt
        {
            get
            {
                return _ZwischenlagerOrt;
            }
            set {
                _ZwischenlagerOrt = value;
                RaisePropertyChanged("ZwischenlagerOrt");
            }
        }		
        /// <summary>
        /// Links this line to its parent document. For an offer only AngebotID changes. For an
        /// order, AuftragErhalten becomes true and both keys are set: an order with ID 42 and
        /// AngebotID 7 gives AuftragID 42 and AngebotID 7. Any other object, including null, for
        /// which both type tests are false, raises ArgumentException and changes nothing.
        /// </summary>
        public void SetValuesFromAngebotOrAuftrag(MappableObjectID obj)
        {
            // The offer test runs first, so an object that passed both tests would be handled as
            // an offer.
            if (obj is Angebot)
            {
                AngebotID = obj.ID;
                return;
            }
            else if (obj is Auftrag)
            {
                AuftragErhalten = true;
                AuftragID = obj.ID;
                // Copies the order's AngebotID even when it is null, replacing any offer link
                // already on the line.
                AngebotID = ((Auftrag)obj).AngebotID;
                return;
            }
            throw new ArgumentException("obj is not Angebot or Auftrag");
        }
    }
}
