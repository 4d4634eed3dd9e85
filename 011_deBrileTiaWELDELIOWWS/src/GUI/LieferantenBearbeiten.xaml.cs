/*
 * Supplier editor, which is the shared person editor set up with the supplier view model, the
 * supplier extra panel and the editSupplier and supplierColon keys.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Controls;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	[Permission("editSupplier")]
	internal class LieferantBearbeiten : PersonenBearbeiten
	{
		public LieferantBearbeiten() : base(new LieferantErstellenBearbeitenViewModel(), new LeiferantenEditorZusatz(), "editSupplier", "supplierColon")
		{ }
	}
}
