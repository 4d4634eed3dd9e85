using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	/// <summary>
	/// Article and supplier details are shown with the line item but kept on the article; all four
	/// properties are ToObject only and are not written back on save.
	/// </summary>
	public class RechnungPosition : RechnungPositionBase, IArtikelInfo, IMappable
	{
		private string _ArtikelBezeichnung;

		private string _ArtikelTeilekennzeichnung;

		private string _ArtikelVersorgungsnumer;

		private string _LieferantName;

		/// <summary>
		/// Column names here must match the aliases in the loading query, casing included as
		/// written.
		/// </summary>
		[Mappable("ARtBez", Direction = MapDirection.ToObject)]
		public string ArtikelBezeichnung
		{
			get { return _ArtikelBezeichnung; }
			set
			{
				_ArtikelBezeichnung = value;
				RaisePropertyChanged(nameof(ArtikelBezeichnung));
			}
		}

		[Mappable("ARtTKZ", Direction = MapDirection.ToObject)]
		public string ArtikelTeilekennzeichnung
		{
			get { return _ArtikelTeilekennzeichnung; }
			set
			{
				_ArtikelTeilekennzeichnung = value;
				RaisePropertyChanged(nameof(ArtikelTeilekennzeichnung));
			}
		}

		[Mappable("ARtVNum", Direction = MapDirection.ToObject)]
		public string ArtikelVersorgungsnumer
		{
			get { return _ArtikelVersorgungsnumer; }
			set
			{
				_ArtikelVersorgungsnumer = value;
				RaisePropertyChanged(nameof(ArtikelVersorgungsnumer));
			}
		}
		[Mappable("LieferantName", Direction = MapDirection.ToObject)]
		public string LieferantName
		{
			get { return _LieferantName; }
			set
			{
				_LieferantName = value;
				RaisePropertyChanged(nameof(LieferantName));
			}
		}
	}
}
