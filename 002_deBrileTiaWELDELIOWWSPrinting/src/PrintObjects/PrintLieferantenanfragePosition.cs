/*
 * Print-side supplier inquiry line item that extends an article with inquiry quantities, free
 * text, print state and IDs filled by the mapper. Position structure and ordering are delegated to
 * the attached AngebotAuftragPosition. Setters raise change notifications for their own property
 * and for any derived property that reads them, so bindings to Menge and WasPrinted stay current.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintLieferantenanfragePosition : Artikel, IIncludeInPrint, IPosiiton, IComparable, IComparable<IPosiiton>, IComparable<PrintLieferantenanfragePosition>
    {
        private int? _AnfrageMengeAngebot;
        [Mappable("AnfrageMengeAngebot", Direction = MapDirection.ToObject)]
        public int? AnfrageMengeAngebot
        {
            get { return _AnfrageMengeAngebot; }
            // Menge reads this value, so its binding must be told to refresh as well.
            set { _AnfrageMengeAngebot = value; RaisePropertyChanged(); RaisePropertyChanged("Menge"); }
        }
    
        private int? _AnfrageMengeLiferantenanfrage;
        [Mappable("AnfrageMengeLiferantenanfrage", Direction = MapDirection.ToObject)]
        public int? AnfrageMengeLiferantenanfrage
        {
            get { return _AnfrageMengeLiferantenanfrage; }
            set { _AnfrageMengeLiferantenanfrage = value; RaisePropertyChanged(); RaisePropertyChanged("Menge"); }
        }
    
        /// <summary>
        /// ChildOf, Parent and all three CompareTo overloads read through this reference, so it
        /// must be assigned before any of them are used.
        /// </summary>
        public PrintAngebotAuftragPosition AngebotAuftragPosition { get; set; }
    
        /// <summary>
        /// Reads and writes go straight to the wrapped position; this object keeps no parent ID of
        /// its own.
        /// </summary>
        public long? ChildOf
        {
            get { return ((IPosiiton)AngebotAuftragPosition).ChildOf; }
            set { ((IPosiiton)AngebotAuftragPosition).ChildOf = value; }
        }
    
        private DateTime? _DateOfLastPrint;
        [Mappable("DateOfLastPrint", Direction = MapDirection.ToObject)]
        public DateTime? DateOfLastPrint
        {
            get { return _DateOfLastPrint; }
            set { _DateOfLastPrint = value; RaisePropertyChanged(); RaisePropertyChanged("WasPrinted"); }
        }
    
        private string _FreitextLieferantenanfrage;
        [Mappable("FreitextLieferantenanfrage", Direction = MapDirection.ToObject)]
        public string FreitextLieferantenanfrage
        {
            get { return _FreitextLieferantenanfrage; }
            set { _FreitextLieferantenanfrage = value; RaisePropertyChanged(); }
        }

        private long _IDAnfragePosition;
        [Mappable("IDAnfragePosition", Direction = MapDirection.ToObject)]
        public long IDAnfragePosition
        {
            get { return _IDAnfragePosition; }
            set { _IDAnfragePosition = value; RaisePropertyChanged(); }
        }

        private bool _IncludeInPrint;
        public bool IncludeInPrint
        {
            get { return _IncludeInPrint; }
            set { _IncludeInPrint = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Accessing this always throws, so bindings or sorting code must not read it for this
        /// type.
        /// </summary>
        public bool IsUnterposition
        {
            get { throw new NotSupportedException(); }
        }
    
        private long _LieferantenanfrageID;
        [Mappable("LieferantenanfrageID", Direction = MapDirection.ToObject)]
        public long LieferantenanfrageID
        {
            get { return _LieferantenanfrageID; }
            set { _LieferantenanfrageID = value; RaisePropertyChanged(); }
        }
    
        private long _LieferantID; 
        [Mappable("LieferantID", Direction = MapDirection.ToObject)]
        public long LieferantID
        {
            get { return _LieferantID; }
            set { _LieferantID = value; RaisePropertyChanged(); }
        }
    
        /// <summary>
        /// Read-only fallback chain: the supplier inquiry quantity wins, then the offer quantity,
        /// then the calculated quantity. For example, with the inquiry quantity null, the offer
        /// quantity 5 and the calculated quantity 8, the result is 5. It is null only when all
        /// three are null.
        /// </summary>
        public int? Menge
        {
            get { return AnfrageMengeLiferantenanfrage ?? AnfrageMengeAngebot ?? MengeKalkulation; }
        }
    
        private int? _MengeKalkulation;
        [Mappable("MengeKalkulation", Direction = MapDirection.ToObject)]
        public int? MengeKalkulation
        {
            get { return _MengeKalkulation; }
            set { _MengeKalkulation = value; RaisePropertyChanged(); RaisePropertyChanged("Menge"); }
        }
    
        public Mengeneinheit Mengeneinheit { get; set; }
    
        public IPosiiton Parent
        {
            get { return ((IPosiiton)AngebotAuftragPosition).Parent; }
            set { ((IPosiiton)AngebotAuftragPosition).Parent = value; }
        }

        /// <summary>
        /// Explicit interface implementation, so IPosiiton.Freitext uses the article's base text
        /// and not FreitextLieferantenanfrage.
        /// </summary>
        string IPosiiton.Freitext { get { return base.Freitext; } set { base.Freitext = value; } }
    
        private int _Position;
        [Mappable("Position", Direction = MapDirection.ToObject)]
        public int Position
        {
            get { return _Position; }
            set { _Position = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// True as soon as any print date is set; the DateOfLastPrint setter raises the
        /// notification for this property.
        /// </summary>
        public bool WasPrinted
        {
            get { return DateOfLastPrint.HasValue; }
        }
    
        public int CompareTo(object obj)
        {
            return ((IComparable)AngebotAuftragPosition).CompareTo(obj);
        }
    
        public int CompareTo(IPosiiton other)
        {
            return ((IComparable<IPosiiton>)AngebotAuftragPosition).CompareTo(other);
        }
    
        /// <summary>
        /// A null other is passed on as a null position, so how null is ordered is decided by
        /// AngebotAuftragPosition.CompareTo.
        /// </summary>
        public int CompareTo(PrintLieferantenanfragePosition other)
        {
            return AngebotAuftragPosition.CompareTo(other?.AngebotAuftragPosition);
        }
    }
}
