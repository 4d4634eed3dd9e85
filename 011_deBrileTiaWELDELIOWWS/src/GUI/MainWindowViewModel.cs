/*
 * Main window view model with two commands. One exports every registered permission to a
 * semicolon-separated CSV file, and the other fills a position-entry window with ten randomly
 * chosen articles.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using Microsoft.Win32;
using System.Windows.Input;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class MainWindowViewModel: NotifyBase
	{
		RelayICommand _ExportPermissionListCommand;
		public ICommand ExportPermissionListCommand => this._ExportPermissionListCommand ??= new RelayICommand(p =>
		{
			var saveFileDlg = new SaveFileDialog() { Filter = CurrentAppEx.FindString("csvFileFilter") };

			if (saveFileDlg.ShowDialog() == true)
			{
				try
				{
					// FileMode.Create overwrites an existing file. The UTF8Encoding(true) writer
					// emits a byte order mark, and the header row fixes the column order for the
					// rows that follow.
					using (var fileStream = File.Open(saveFileDlg.FileName, FileMode.Create))
					using (var strewWriter = new StreamWriter(fileStream, new UTF8Encoding(true)))
					{
						
						strewWriter.WriteLine(string.Join(";", new[] { "ID", "Type", "Key", "Name" }));

						foreach (var perm in PermissionManager.AllPermissions.Values)
							strewWriter.WriteLine(string.Join(";", new object[] { perm.GeneratedKeyID, perm.DefinedType, perm.Key, perm.ResolvedResourceString }));
					}
				}
				catch (Exception exc)
				{
					exc.ShowAsErrorMessageBox(MessageBoxButton.OK);
				}
			}
		});

		RelayICommand _PlayGroundAddNewPositionsCommand;
		public ICommand PlayGroundAddNewPositionsCommand => this._PlayGroundAddNewPositionsCommand ??= new(p =>
		{
			var items = new List<ArtikelPositionItemEditResult<AngebotAuftragPosition>>();
			ProgressDialog.Show((progress, dispatcher) =>
			{
				// The database orders the articles by RAND() and the query is limited to 10, so
				// each run picks a different random set of up to ten articles.
				var cmd = new SelectBuilder()
				{
					Fields = Field.All,
					From = TableName.FromMappableObject<Artikel>(),
					OrderBy = new RawCommand("RAND()"),
					Limit = new Limit(10)
				};

				ConnectionHandler.SqlExecuteMap(cmd, (Artikel art) =>
				{
					// Only article ID, description, part marking and supply number are copied into
					// the new position, and every other field keeps its default.
					var pos = new AngebotAuftragPosition()
					{
						ArtikelID = art.ID,
						ArtikelBezeichnung = art.Bezeichnung,
						ArtikelTeilekennzeichnung = art.TeilKennzeichnung,
						ArtikelVersorgungsnumer = art.Versorgungsnummer,
					};
					items.Add(new ArtikelPositionItemEditResult<AngebotAuftragPosition>(pos));
					return true;
				});
			});

			// The list filled inside the progress dialog callback is handed to the window for
			// editing.
			var wdw = new NeueArtikelPositionEingabe(items, true, true, true);
			wdw.ShowDialog();
		});
	}
}
