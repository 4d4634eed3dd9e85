/*
 * Maps one invoice line item to the Rechnungsposition table. It records the invoice it belongs to
 * and the offer or order position it came from.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	[TableName("Rechnungsposition")]
	public class RechnungPositionBase : ArtikelPositionKalkulationBase
	{
		private long _AngebotAuftragPositionID;

		private string _Fremdposition;

		private long _RechnungID;

		[Mappable("AngebotAuftragPosition")]
		public long AngebotAuftragPositionID
		{
			get
			{
				return _AngebotAuftragPositionID;
			}

			set
			{
				_AngebotAuftragPositionID = value;
				RaisePropertyChanged(nameof(AngebotAuftragPositionID));
			}
		}

		/// <summary>
		/// The mapper limits this text to 45 characters.
		/// </summary>
		[Mappable("Fremdposition", MaxStringLength = 45)]
		public string Fremdposition
		{
			get
			{
				return _Fremdposition;
			}

			set
			{
				_Fremdposition = value;
				RaisePropertyChanged(nameof(Fremdposition));
			}
		}

		/// <summary>
		/// Overridden only to bind the inherited ID to the column idRechnungsposition.
		/// </summary>
		[Mappable("idRechnungsposition")]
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
		/// Holds the ID of the invoice this line belongs to.
		/// </summary>
		[Mappable("Rechnung")]
		public long RechnungID
		{
			get
			{
				return _RechnungID;
			}

			set
			{
				_RechnungID = value;
				RaisePropertyChanged(nameof(RechnungID));
			}
		}
	}
}
