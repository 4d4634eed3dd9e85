/*
 * Customer editor, which is the shared person editor built with the customer view model, the
 * customer extra panel and the editCustomer and customerColon keys.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Controls;
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	[Permission("editCustomer")]
	internal class KundenBearbeiten : PersonenBearbeiten
	{
		public KundenBearbeiten() : base(new KundeErstellenBearbeitenViewModel(), new KundenEditorZusatz(), "editCustomer", "customerColon") { }
	}
}
