/*
 * A Lieferant picker that passes a caller-built LieferantListViewModel into
 * PersonBaseAuswahlInfos<Lieferant> and adds a LieferantenAuswahlFilter as its filter control.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class LieferantAuswahlInfos : PersonBaseAuswahlInfos<Lieferant>
	{
		public LieferantAuswahlInfos(LieferantListViewModel vmodel) 
            :base(vmodel)
		{
		}

        protected override UIElement GetNewFilterElement()
        {
            return new LieferantenAuswahlFilter();
        }
    }
}
