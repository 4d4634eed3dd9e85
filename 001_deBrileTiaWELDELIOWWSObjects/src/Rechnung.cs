/*
 * Extends RechnungBase with the order number and the customer's name, both shown on an invoice but
 * never written back by the mapper.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	public class Rechnung : RechnungBase
	{
		private long? _AngebotAuftragNummer;
		private string _KundeName;

		/// <summary>
		/// ToObject: filled when loading, left out when saving.
		/// </summary>
		[Mappable("AngebotAuftragNummer", Direction = MapDirection.ToObject)]
		public long? AngebotAuftragNummer
		{
			get { return _AngebotAuftragNummer; }
			set
			{
				_AngebotAuftragNummer = value;
				RaisePropertyChanged(nameof(AngebotAuftragNummer));
			}
		}

		[Mappable("KundeName", Direction = MapDirection.ToObject)]
		public string KundeName
		{
			get { return _KundeName; }
			set
			{
				_KundeName = value;
				RaisePropertyChanged(nameof(KundeName));
			}
		}
	}
}
