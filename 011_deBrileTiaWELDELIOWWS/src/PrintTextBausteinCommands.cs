/*
 * Supplies the text-block choice for the base print commands. It opens the master-data selection
 * dialog and returns the item the user picked.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: PrintTextBausteinCommands

	internal class PrintTextBausteinCommands : PrintTextBausteinCommandsBase
	{
		#region Methods

		protected override Textbaustein SelectBaustein()
		{
			GUI.Stammdaten.TextbausteinAuswahl dlg = new GUI.Stammdaten.TextbausteinAuswahl();
			// ShowDialog returns bool?, so both false and null count as cancelled and yield null.
			if(dlg.ShowDialog() != true) return null;

			return dlg.SelectedItem;
		}

		#endregion
	}

	#endregion
}
