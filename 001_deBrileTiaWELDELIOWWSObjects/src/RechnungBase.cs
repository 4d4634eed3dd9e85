/*
 * Maps an invoice record to the Rechnung table and raises a change notification from each setter.
 * The address is not a mapped column; GetValues and Map add it and read it in extra steps. Type
 * and its two flags are derived only from LieferscheinID.
 */
using System;
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	[TableName("Rechnung")]
	public class RechnungBase : MappableObjectID, IHaveAddress, ICreateChangeInfo
	{
		/// <summary>
		/// Has no Mappable attribute and is carried only through GetValues and Map below.
		/// </summary>
		private IAdresse _Adresse;

		private long _AuftragID;

		private DateTime? _BezahltAm;

		private DateTime _Datum;

		private DateTime _ErstelltAm;

		private long _ErstelltVonMitarbeiter;

		private DateTime? _FaelligAm;

		private DateTime? _GeaendertAm;

		private long? _GeaendertVonMitarbeiter;

		private Money? _GezahlterBetragBrutto;

		private Money? _GezahlterBetragNetto;

		private long _KundeID;

		private long? _LieferscheinID;

		private DateTime? _SkontoDueOn;

		private RechnungStatus _Status;

		private string _ZahlungsbedingungKuerzel;

		public IAdresse Adresse
		{
			get
			{
				// The field is passed by reference, so Adresse.Getter can assign it.
				return de.BrileTia.WELDELIO.WWS.Objects.Adresse.Getter(ref _Adresse);
			}

			set
			{
				_Adresse = value;
				RaisePropertyChanged(nameof(Adresse));
			}
		}

		/// <summary>
		/// Stores only the order's key; Relation links it to AuftragBase.ID.
		/// </summary>
		[Mappable("Auftrag"), Relation(typeof(AuftragBase), "ID")]
		public long AuftragID
		{
			get
			{
				return _AuftragID;
			}

			set
			{
				_AuftragID = value;
				RaisePropertyChanged(nameof(AuftragID));
			}
		}

		[Mappable("BezahltAm")]
		public DateTime? BezahltAm
		{
			get
			{
				return _BezahltAm;
			}

			set
			{
				_BezahltAm = value;
				RaisePropertyChanged(nameof(BezahltAm));
			}
		}

		[Mappable("Datum")]
		public DateTime Datum
		{
			get
			{
				return _Datum;
			}

			set
			{
				_Datum = value;
				RaisePropertyChanged(nameof(Datum));
			}
		}

		[Mappable("ErstelltAm")]
		public DateTime ErstelltAm
		{
			get
			{
				return _ErstelltAm;
			}

			set
			{
				_ErstelltAm = value;
				RaisePropertyChanged(nameof(ErstelltAm));
			}
		}

		[Mappable("ErstelltVon")]
		public long ErstelltVonMitarbeiter
		{
			get
			{
				return _ErstelltVonMitarbeiter;
			}

			set
			{
				_ErstelltVonMitarbeiter = value;
				RaisePropertyChanged(nameof(ErstelltVonMitarbeiter));
			}
		}

		[Mappable("FaelligAm")]
		public DateTime? FaelligAm
		{
			get
			{
				return _FaelligAm;
			}

			set
			{
				_FaelligAm = value;
				RaisePropertyChanged(nameof(FaelligAm));
			}
		}

		[Mappable("GeaendertAm")]
		public DateTime? GeaendertAm
		{
			get
			{
				return _GeaendertAm;
			}

			set
			{
				_GeaendertAm = value;
				RaisePropertyChanged(nameof(GeaendertAm));
			}
		}

		[Mappable("GeaendertVon")]
		public long? GeaendertVonMitarbeiter
		{
			get
			{
				return _GeaendertVonMitarbeiter;
			}

			set
			{
				_GeaendertVonMitarbeiter = value;
				RaisePropertyChanged(nameof(GeaendertVonMitarbeiter));
			}
		}

		[Mappable("GezahlterBetragBrutto")]
		public Money? GezahlterBetragBrutto
		{
			get
			{
				return _GezahlterBetragBrutto;
			}

			set
			{
				_GezahlterBetragBrutto = value;
				RaisePropertyChanged(nameof(GezahlterBetragBrutto));
			}
		}

		[Mappable("GezahlterBetragNetto")]
		public Money? GezahlterBetragNetto
		{
			get
			{
				return _GezahlterBetragNetto;
			}

			set
			{
				_GezahlterBetragNetto = value;
				RaisePropertyChanged(nameof(GezahlterBetragNetto));
			}
		}

		/// <summary>
		/// Overridden only to bind the inherited ID to the column idRechnung.
		/// </summary>
		[Mappable("idRechnung")]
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
		/// Both flags come from Type, so a value of LieferscheinID makes an invoice partial, and
		/// null makes it final.
		/// </summary>
		public bool IsEndrechnung => Type == RechnungTyp.Endrechnung;

		public bool IsTeilrechung => Type == RechnungTyp.Teilrechnung;

		[Mappable("Kunde"), Relation(typeof(Kunde), "ID")]
		public long KundeID
		{
			get
			{
				return _KundeID;
			}

			set
			{
				_KundeID = value;
				RaisePropertyChanged(nameof(KundeID));
			}
		}

		[Mappable("Lieferschein")]
		public long? LieferscheinID
		{
			get
			{
				return _LieferscheinID;
			}

			set
			{
				_LieferscheinID = value;
				RaisePropertyChanged(nameof(LieferscheinID));
				// Type and both flags are computed from LieferscheinID and hold no state, so only
				// this setter can change them, and it must raise their notifications too.
				RaisePropertyChanged(nameof(Type));
				RaisePropertyChanged(nameof(IsTeilrechung));
				RaisePropertyChanged(nameof(IsEndrechnung));
			}
		}

		[Mappable("SkontoDueOn")]
		public DateTime? SkontoDueOn
		{
			get
			{
				return _SkontoDueOn;
			}

			set
			{
				_SkontoDueOn = value;
				RaisePropertyChanged(nameof(SkontoDueOn));
			}
		}

		[Mappable("Rechnungsstatus")]
		public RechnungStatus Status
		{
			get
			{
				return _Status;
			}

			set
			{
				_Status = value;
				RaisePropertyChanged(nameof(Status));
			}
		}

		public RechnungTyp Type
		{
			get
			{
				// With no delivery note the invoice is a final invoice. With one, for example
				// LieferscheinID 17, it is a partial invoice.
				if (!LieferscheinID.HasValue)
					return RechnungTyp.Endrechnung;
				else
					return RechnungTyp.Teilrechnung;
			}
		}

		[Mappable("ZahlungsbedingungKuerzel")]
		public string ZahlungsbedingungKuerzel
		{
			get
			{
				return _ZahlungsbedingungKuerzel;
			}

			set
			{
				_ZahlungsbedingungKuerzel = value;
				RaisePropertyChanged(nameof(ZahlungsbedingungKuerzel));
			}
		}

		public override Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
		{
			// The base result is cast to Dictionary to call AddAdresse, which appends the address
			// values to the columns taken from the Mappable properties.
			return ((Dictionary<string, object>)base.GetValues(flags, includePrimaryKeys)).AddAdresse(this);
		}

		public override void Map(ColumnValueSource source, MapConversionFlags flags)
		{
			// The base fills the mapped columns before MapAdresse reads the address from the same
			// source.
			base.Map(source, flags);
			this.MapAdresse(source);
		}
	}
}
