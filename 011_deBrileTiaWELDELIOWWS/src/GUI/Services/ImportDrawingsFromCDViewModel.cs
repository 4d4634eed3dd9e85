/*
 * Lets the user pick a folder and an importer, scans every file below it on a background task, and
 * imports the ticked files as drawings. Setting SelectedPath or SelectedImporter clears Files. The
 * next read of Files cancels the running scan, creates an empty collection and starts FileLoader.
 * FileLoader asks the importer for article, name and duplicate status per file and adds each
 * result through the dispatcher captured in the constructor. ImportCommand then copies each
 * included file to its drawing location and inserts a Zeichnung row inside a cancellable progress
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services
{
	class ImportDrawingsFromCDViewModel : NotifyBase
	{
		#region Constructor
		public ImportDrawingsFromCDViewModel()
		{
			// Captured on the constructing thread; FileLoader runs on pool threads and marshals
			// each Files.Add onto this dispatcher.
			CurrentDispatcher = Dispatcher.CurrentDispatcher;
		}
		#endregion
		#region Properties

		#region Drives

		List<Drive> _Drives;
		/// <summary>
		/// Built on first read and then cached; assigning null makes the next read scan the drives
		/// again.
		/// </summary>
		public List<Drive> Drives
		{
			get
			{
				if (_Drives == null)
				{
					_Drives = new List<Drive>();

					foreach (var current in DriveInfo.GetDrives())
					{
						// Drives that are not ready, such as an empty CD tray, are skipped before
						// their volume label is read.
						if (current.IsReady)
						{
							Drive drive = new Drive();

							if (current.DriveType == System.IO.DriveType.CDRom)
							{
								drive.Type = Services.ImportDrawingsFromCDViewModel.DriveType.CD;
							}
							else if (current.DriveType == System.IO.DriveType.Removable)
							{
								drive.Type = Services.ImportDrawingsFromCDViewModel.DriveType.Removable;
							}
							else
							{
								continue;
							}

							drive.Name = current.Name;
							drive.Label = current.VolumeLabel;
							_Drives.Add(drive);
						}
					}

				}
				return _Drives;
			}
			set
			{
				_Drives = value;
				RaisePropertyChanged(nameof(Drives));
			}
		}

		#endregion
		#region Files

		ObservableCollection<File> _Files;
		/// <summary>
		/// Reading this after it was set to null cancels the previous scan's token and starts a new
		/// scan; without a path or an importer the list stays empty.
		/// </summary>
		public ObservableCollection<File> Files
		{
			get
			{
				if (_Files == null)
				{
					if (fieleLoadCancelationTokenSource != null && !fieleLoadCancelationTokenSource.IsCancellationRequested)
						fieleLoadCancelationTokenSource.Cancel();
					fieleLoadCancelationTokenSource = new CancellationTokenSource();

					_Files = new ObservableCollection<File>();

					if (!string.IsNullOrWhiteSpace(SelectedPath) && SelectedImporter != null)
					{
						// The scan runs on a pool task, so the getter returns the empty collection
						// at once and items appear as they are found.
						Task.Run(() => FileLoader(), fieleLoadCancelationTokenSource.Token);
					}
				}
				return _Files;
			}
			set
			{
				_Files = value;
				RaisePropertyChanged(nameof(Files));
			}
		}

		#endregion

		#region ImportCommand

		RelayICommand _ImportCommand;
		public ICommand ImportCommand
		{
			get
			{
				if (_ImportCommand == null)
				{
					// The whole import runs in the progress dialog's callback; IsCanceled is
					// checked after selection and during every copy.
					_ImportCommand = new RelayICommand(
						o =>
						{
							ProgressDialog.Show((dlg, d) =>
							{
								dlg.Title = AppEx.CurrentAppEx.FindString("working");
								dlg.CanCancel = true;
								var files = new List<File>();


								// Liste raussuchen
								foreach (var file in Files)
								{
									// Only ticked files are taken; FileLoader pre-ticks those with
									// a found article and no existing drawing of that name.
									if (file.IncludeInImport)
										files.Add(file);
								}

								if (dlg.IsCanceled) return;

								dlg.Max = 100;
								foreach (var current in files)
								{
									// The position is 1-based, e.g. the second of five files shows
									// 2 and 5.
									dlg.Message = AppEx.CurrentAppEx.FindString("importingXofY", files.IndexOf(current) + 1, files.Count);
									// Value follows the copy progress of the current file in
									// percent.
									Zeichnung zeich = new Zeichnung();
									zeich.Bezeichnung = current.Bezeichnung;
									zeich.ArtikelID = current.Artikel.ID;
									zeich.Datum = DateTime.Now;
									// The storage path is derived from the source file; its folder
									// is created below if missing.
									zeich.Speicherort = Zeichnung.GetFinalFileNameFromSourceFile(current.Source, false);

									string absPath = Path.GetDirectoryName(zeich.AbsoluteFilePath);
									if (!Directory.Exists(absPath)) Directory.CreateDirectory(absPath);
									LSFile.CopyFile(current.Source, zeich.AbsoluteFilePath, prog =>
									{
										// The fraction is scaled to the dialog's 0–100 range, e.g.
										// 0.42 becomes 42; the callback's result turns false once
										// the user has cancelled.
										dlg.Value = (long)(prog * 100);
										return !dlg.IsCanceled;
									});
									// On cancel the partly copied file is deleted and the loop
									// ends; drawings already inserted for earlier files stay.
									if (dlg.IsCanceled)
									{
										System.IO.File.Delete(zeich.AbsoluteFilePath);
										return;
									}

									// The row is written only after the copy is complete; if the
									// insert fails, the copied file is removed and the error is
									// rethrown with the same message, wrapping the original.
									try
									{
										zeich.ToInsertBuilder().SqlExecuteNonQuery();
									}
									catch (Exception ex)
									{
										System.IO.File.Delete(zeich.AbsoluteFilePath);
										throw new Exception(ex.Message, ex);
									}
								}
							});
						});
				}
				return _ImportCommand;
			}
		}

		#endregion

		#region Importer

		List<FileImportConverter> _Importer;
		/// <summary>
		/// Holds a single ImporterBundeswehrTKZ, created on first read.
		/// </summary>
		public List<FileImportConverter> Importer
		{
			get
			{
				if (_Importer == null)
				{
					_Importer = new List<Services.ImportDrawingsFromCDViewModel.FileImportConverter>();
					_Importer.Add(new ImporterBundeswehrTKZ());
				}
				return _Importer;
			}
		}

		#endregion


		#region SelectCommand

		RelayICommand _SelectCommand;
		public ICommand SelectCommand
		{
			get
			{
				if (_SelectCommand == null)
				{
					_SelectCommand = new RelayICommand(
						o =>
						{
							// The dialog opens at the current path; only OK changes SelectedPath,
							// which in turn reloads Files.
							System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
							fbd.SelectedPath = SelectedPath;
							if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
							{
								SelectedPath = fbd.SelectedPath;
							}
						});
				}
				return _SelectCommand;
			}
		}

		#endregion

		#region SelectedImporter

		FileImportConverter _SelectedImporter;
		public FileImportConverter SelectedImporter
		{
			get { return _SelectedImporter; }
			set
			{
				_SelectedImporter = value;
				RaisePropertyChanged(nameof(SelectedImporter));
				Files = null; // Liste neuladen
			}
		}

		#endregion

		#region SelectedPath

		string _SelectedPath;
		public string SelectedPath
		{
			get { return _SelectedPath; }
			set
			{
				_SelectedPath = value;
				RaisePropertyChanged(nameof(SelectedPath));
				Files = null; // Liste neuladen
			}
		}

		/// <summary>
		/// Replaced on every Files rebuild; FileLoader reads its token from this field when it
		/// starts.
		/// </summary>
		CancellationTokenSource fieleLoadCancelationTokenSource;

		#endregion

		#endregion
		#region Methods

		public Dispatcher CurrentDispatcher { get; }

		/// <summary>
		/// Scans all files in SelectedPath and its subfolders in parallel, so items are added in
		/// completion order, not path order. Any exception, such as an unreadable folder, is shown
		/// in a message box.
		/// </summary>
		void FileLoader()
		{
			var cancelToke = fieleLoadCancelationTokenSource.Token;
			try
			{
				Parallel.ForEach(Directory.GetFiles(SelectedPath, "*", SearchOption.AllDirectories), (file,state) =>
				{
					SelectedImporter.GetInfos(file, out Artikel artikel, out string bezeichnung, out bool zeichnungSchonVorhanden);

					File f = new File
					{
						Source = file,
						Artikel = artikel,
						Bezeichnung = bezeichnung,
						IncludeInImport = artikel != null && !zeichnungSchonVorhanden
					};

					// Cancellation is checked only after a file's lookup, so lookups already in
					// progress still finish.
					if (cancelToke.IsCancellationRequested)
					{
						// Break stops new iterations once this scan is superseded, so results for
						// an old path stop being added.
						state.Break();
						return;
					}

					// Invoke blocks this worker until the dispatcher thread has added the item,
					// because the bound collection is changed only on that thread.
					CurrentDispatcher.Invoke(() => Files.Add(f));
					
				});
			}
			catch (Exception ex)
			{
				ex.ShowAsErrorMessageBox(System.Windows.MessageBoxButton.OK);
			}
		}

		#endregion
		#region Classes

		public enum DriveType
		{
			[LocalizedDescription("cd")]
			CD,
			[LocalizedDescription("removableDrive")]
			Removable
		}

		public class Drive : NotifyBase
		{
			#region Properties

			string _Label;
			public string Label
			{
				get { return _Label; }
				set
				{
					_Label = value;
					RaisePropertyChanged(nameof(Label));
				}
			}

			string _Name;
			public string Name
			{
				get { return _Name; }
				set
				{
					_Name = value;
					RaisePropertyChanged(nameof(Name));
				}
			}

			DriveType _Type;
			public DriveType Type
			{
				get { return _Type; }
				set
				{
					_Type = value;
					RaisePropertyChanged(nameof(Type));
				}
			}

			#endregion
		}

		/// <summary>
		/// One scanned file and its import choice; the select and clear commands keep
		/// IncludeInImport in step with whether an article is set.
		/// </summary>
		public class File : NotifyBase
		{
			#region Properties

			Artikel _Artikel;
			public Artikel Artikel
			{
				get { return _Artikel; }
				set
				{
					_Artikel = value;
					RaisePropertyChanged(nameof(Artikel));
				}
			}

			string _Bezeichnung;
			public string Bezeichnung
			{
				get { return _Bezeichnung; }
				set
				{
					_Bezeichnung = value;
					RaisePropertyChanged(nameof(Bezeichnung));
				}
			}

			#region ClearSelectArtikelCommand

			RelayICommand _ClearSelectArtikelCommand;
			public ICommand ClearSelectArtikelCommand
			{
				get
				{
					if (_ClearSelectArtikelCommand == null)
					{
						// Enabled only while an article is set; clearing it also unticks the file,
						// since the import reads Artikel.ID.
						_ClearSelectArtikelCommand = new RelayICommand(
							o => Artikel != null,
							o =>
							{
								Artikel = null;
								IncludeInImport = false;
							});
					}
					return _ClearSelectArtikelCommand;
				}
			}

			#endregion


			bool _IncludeInImport;
			public bool IncludeInImport
			{
				get { return _IncludeInImport; }
				set
				{
					_IncludeInImport = value;
					RaisePropertyChanged(nameof(IncludeInImport));
				}
			}

			#region SelectArtikelCommand

			RelayICommand _SelectArtikelCommand;
			public ICommand SelectArtikelCommand
			{
				get
				{
					if (_SelectArtikelCommand == null)
					{
						_SelectArtikelCommand = new RelayICommand(
							o =>
							{
								// Choosing an article ticks the file; cancelling the dialog leaves
								// both unchanged.
								var dl = new ArtikelAuswahl(false, false);

								if (dl.ShowDialog() == true)
								{
									Artikel = dl.SelectedItem;
									IncludeInImport = true;
								}
							});
					}
					return _SelectArtikelCommand;
				}
			}

			#endregion

			string _Source;
			public string Source
			{
				get { return _Source; }
				set
				{
					_Source = value;
					RaisePropertyChanged(nameof(Source));
				}
			}

			#endregion
		}

		/// <summary>
		/// Maps a file name to an article, a drawing name and whether that drawing already exists;
		/// the return value tells whether an article was found.
		/// </summary>
		public abstract class FileImportConverter
		{
			#region Constructor
			protected FileImportConverter()
			{

			}
			#endregion
			#region Properties

			public abstract string Name { get; }

			#endregion
			#region Methods

			public abstract bool GetInfos(string filename, out Artikel artikel, out string bezeichnung, out bool zeichnungSchonVorhanden);

			#endregion
		}

		public class ImporterBundeswehrTKZ : FileImportConverter
		{
			#region Properties

			public override string Name
			{
				get { return AppEx.CurrentAppEx.FindString("bundeswehrTKZ"); }
			}

			#endregion

			/// <summary>
			/// Takes the file name up to the first underscore as part code, e.g. 4711_rev2.pdf
			/// gives 4711, and looks up the Artikel with that TeilKennzeichnung. If found, the code
			/// also becomes the drawing name, and a count query checks for a drawing with that
			/// article and name.
			/// </summary>
			public override bool GetInfos(string filename, out Artikel artikel, out string bezeichnung, out bool zeichnungSchonVorhanden)
			{
				var tmp = System.IO.Path.GetFileNameWithoutExtension(filename).Split('_');
				if (tmp.Length > 0)
				{ // tzknr überprüfen..

					SelectBuilder select = new SelectBuilder
					{
						Fields = Field.All,
						From = TableName.FromMappableObject<Artikel>(),
						Where = FieldValueComparer.FromMappableObject<Artikel>(nameof(Artikel.TeilKennzeichnung), Operator.Equal, tmp[0])
					};

					artikel = select.SqlExecuteMapSingle<Artikel>();
				}
				else
					artikel = null;

				if (artikel != null)
				{
					bezeichnung = tmp[0];


					SelectBuilder select = new SelectBuilder
					{
						Fields = Count.All,
						From = TableName.FromMappableObject<Zeichnung>(),
						Where = new AndWhere
						{
							FieldValueComparer.FromMappableObject<Zeichnung>(nameof(Zeichnung.ArtikelID), Operator.Equal, artikel.ID),
							FieldValueComparer.FromMappableObject<Zeichnung>(nameof(Zeichnung.Bezeichnung), Operator.Equal, bezeichnung)
						}

					};

					// True when the article already has a drawing named as the part code.
					zeichnungSchonVorhanden = select.SqlExecuteScalar<int>() > 0;
					return true;
				}
				else
					bezeichnung = string.Empty;
				// Without an article the name is empty, nothing is flagged as existing and false
				// is returned.
				zeichnungSchonVorhanden = false;
				return false;
			}
		}

		#endregion
	}
}
