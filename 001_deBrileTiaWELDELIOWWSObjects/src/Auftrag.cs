/*
 * Extends the order with display and summary values that are only loaded: contact and customer
 * names, first and last expected delivery, and counts of main and child positions. The two count
 * setters also announce PositionCountTotal, which is computed from them on each read.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Auftrag : AuftragBase, IHavePositionCountInfo, IHaveStatus<AuftragStatus>
    {
        private string _AnsprechpartnerBezeichnung;
        private System.Nullable<System.DateTime> _FirstDeliveryExpectedOn;
        private string _KundeName;
        private System.Nullable<System.DateTime> _LastDeliveryExpectedOn;
        private long _PositionCountChildPositions;
        private long _PositionCountMainPositions;
        /// <summary>
        /// Like every mapped property in this class, ToObject means the value is loaded with the
        /// order but not written back.
        /// </summary>
        [MappableAttribute("AnsprechpartnerBezeichnung", Direction = MapDirection.ToObject)]		
        public string AnsprechpartnerBezeichnung
        {
            get
            {
                return _AnsprechpartnerBezeichnung;
            }
            set
            {
                _AnsprechpartnerBezeichnung = value;
                RaisePropertyChanged("AnsprechpartnerBezeichnung");
            }
        }
        [MappableAttribute("FirstDeliveryExpectedOn", Direction = MapDirection.ToObject)]		
        public System.Nullable<System.DateTime> FirstDeliveryExpectedOn
        {
            get
            {
                return _FirstDeliveryExpectedOn;
            }
            set
            {
                _FirstDeliveryExpectedOn = value;
                RaisePropertyChanged("FirstDeliveryExpectedOn");
            }
        }
        [MappableAttribute("KundeName", Direction = MapDirection.ToObject)]		
        public string KundeName
        {
            get
            {
                return _KundeName;
            }
            set
            {
                _KundeName = value;
                RaisePropertyChanged("KundeName");
            }
        }
        [MappableAttribute("LastDeliveryExpectedOn", Direction = MapDirection.ToObject)]		
        public System.Nullable<System.DateTime> LastDeliveryExpectedOn
        {
            get
            {
                return _LastDeliveryExpectedOn;
            }
            set
            {
                _LastDeliveryExpectedOn = value;
                RaisePropertyChanged("LastDeliveryExpectedOn");
            }
        }
        /// <summary>
        /// Besides its own name, raises PositionCountTotal, because that sum has no setter and
        /// would otherwise never notify listeners.
        /// </summary>
        [MappableAttribute("PositionCountChildPositions", Direction = MapDirection.ToObject)]		
        public long PositionCountChildPositions
        {
            get
            {
                return _PositionCountChildPositions;
            }
            set
            {
                _PositionCountChildPositions = value;
                RaisePropertyChanged("PositionCountChildPositions");
                RaisePropertyChanged("PositionCountTotal");
            }
        }
        // DB-Feld View-Feld - Daher nur Get
        [MappableAttribute("PositionCountMainPositions", Direction = MapDirection.ToObject)]		
        public long PositionCountMainPositions
        {
            get
            {
                return _PositionCountMainPositions;
            }
            set
            {
                _PositionCountMainPositions = value;
                RaisePropertyChanged("PositionCountMainPositions");
                RaisePropertyChanged("PositionCountTotal");
            }
        }
        // Haupt-Positionen + Kind-Positionen
        public long PositionCountTotal
        {
            get
            {
                return PositionCountMainPositions + PositionCountChildPositions;
            }
        }
    }
}
