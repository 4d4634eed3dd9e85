/*
 * Offer editor that starts a new offer at once, outside feedback mode, with the createOffer title.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	internal class AnfrageAnnehmenBearbeiten : AngebotErstellenBearbeiten
	{
		public AnfrageAnnehmenBearbeiten()
			: base(true, false)
		{
			this.SetResourceReference(TitleProperty, "createOffer");
		}
	}
}
