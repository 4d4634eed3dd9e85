/*
 * Maps one row of table Auftrag, adding to AngebotAuftragBase the links to an offer and a
 * customer, a date, an external number and a status.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Auftrag")]									
    public class AuftragBase : AngebotAuftragBase, IOrder		
    {
        private System.Nullable<long> _AngebotID;
        private System.DateTime _Datum;
        private string _ExterneAuftragsnummer;
        private long _KundeID;
        private AuftragStatus _Status;
        /// <summary>
        /// Maps to column Angebot and is nullable, so an order can exist without an offer;
        /// SetValuesFromAngebotOrAuftrag copies this value into positions linked to the order.
        /// </summary>
        [MappableAttribute("Angebot")]			
        public System.Nullable<long> AngebotID
        {
            get
            {
                return _AngebotID;
            }
            set
            {
                _AngebotID = value;
                RaisePropertyChanged("AngebotID");
            }
        }
        /// <summary>
        /// Non-nullable DateTime, so an unset date reads DateTime.MinValue.
        /// </summary>
        [MappableAttribute("Datum")]		
        public System.DateTime Datum
        {
            get
            {
                return _Datum;
            }
            set
            {
                _Datum = value;
                RaisePropertyChanged("Datum");
            }
        }
        [MappableAttribute("ExterneAuftragsnummer")]		
        public string ExterneAuftragsnummer
        {
            get
            {
                return _ExterneAuftragsnummer;
            }
            set
            {
                _ExterneAuftragsnummer = value;
                RaisePropertyChanged("ExterneAuftragsnummer");
            }
        }
        /// <summary>
        /// Supplies column idAuftrag for the inherited ID; no notification is raised here.
        /// </summary>
        [MappableAttribute("idAuftrag")]		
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
        /// Required link to Kunde.ID under column Kunde; as a plain long it reads 0 until set.
        /// </summary>
        [MappableAttribute("Kunde")]			
        [RelationAttribute(typeof(Kunde), "ID")]			
        public long KundeID
        {
            get
            {
                return _KundeID;
            }
            set
            {
                _KundeID = value;
                RaisePropertyChanged("KundeID");
            }
        }
        /// <summary>
        /// Maps to column Auftragsstatus but is exposed and notified as Status.
        /// </summary>
        [MappableAttribute("Auftragsstatus")]		
        public AuftragStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                RaisePropertyChanged("Status");
            }
        }
    }
}
