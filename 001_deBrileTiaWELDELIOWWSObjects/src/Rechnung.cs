using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	/// <summary>
	/// Adds read-only columns joined in from order and customer; they are never written back.
	/// </summary>
	public class Rechnung : RechnungBase
	{
		private long? _AngebotAuftragNummer;
		private string _KundeName;

		/// <summary>
		/// FromDbOnly: filled when loading, left out when saving.
		/// </summary>
		[Mappable("AngebotAuftragNummer", Direction = MapDirection.FromDbOnly)]
		public long? AngebotAuftragNummer
		{
			get { return _AngebotAuftragNummer; }
			set
			{
				_AngebotAuftragNummer = value;
				RaisePropertyChanged(nameof(AngebotAuftragNummer));
			}
		}

		[Mappable("KundeName", Direction = MapDirection.FromDbOnly)]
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
