/*
 * Stock list row that adds a target quantity and shows how far current stock lies from it,
 * re-announcing that difference whenever target, goods in or goods out change.
 */
using de.BrileTia.WELDELIO.WWS.Objects;


namespace de.BrileTia.WELDELIO.WWS.GUI.Services
{
	class StockBalancingListItem : ArtikelLagerbestand
	{
		#region Properties

		int _Target;
		public int Target
		{
			get { return _Target; }
			set
			{
				_Target = value;
				RaisePropertyChanged("Target");
				RaisePropertyChanged("ZielBestandDifferenz");
			}
		}

		public override int Warenausgang
		{
			get
			{
				return base.Warenausgang;
			}
			set
			{
				base.Warenausgang = value;
				RaisePropertyChanged("ZielBestandDifferenz");
			}
		}

		public override int Wareneingang
		{
			get
			{
				return base.Wareneingang;
			}
			set
			{
				base.Wareneingang = value;
				RaisePropertyChanged("ZielBestandDifferenz");
			}
		}

		public int ZielBestandDifferenz
		{
			get
			{
				// Negative means below target, e.g. stock 12 and target 15 gives -3.
				return AktuellerBestand - Target;
			}
		}

		#endregion
	}
}
