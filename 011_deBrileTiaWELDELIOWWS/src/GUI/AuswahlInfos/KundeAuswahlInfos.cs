/*
 * A Kunde picker that reuses PersonBaseAuswahlInfos<Kunde> with a new KundenListViewModel.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class KundeAuswahlInfos : PersonBaseAuswahlInfos<Kunde>
	{
		public KundeAuswahlInfos()
            : base(new KundenListViewModel())
		{
		}
	}
}
