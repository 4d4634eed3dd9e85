using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.Diagnostics;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.AutoAssignments;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.MapFiles;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Resources;
using de.BrileTia.UI.UIAction;
using Microsoft.Win32;

namespace de.BrileTia.Metro.Dialogs.ImportExport {
	/// <summary>
	/// Bean für die Daten- und Logikinformationen des CSVImportWindow
	/// </summary>
	internal class CSVImportWindowViewModel : Core.UI.NotifyBase, IIsLoading {

		/// <summary>
		/// Feldzuweisungen die gerade laden
		/// </summary>
		private readonly ConcurrentDictionary<FieldAssignment, byte> loadingAssignments;

		/// <summary>
		/// Kommando zur automatischen Zuweisung der Felder
		/// </summary>
		private RelayICommand<AutoAssignmentBase> _AutoAssignCommand;

		/// <summary>
		/// Kommando um ein Feldzuweisung zu mehreren Zielen zu kopieren
		/// </summary>
		private RelayICommand<FieldAssignment> _CopyToAssignmentsCommand;

		/// <summary>
		/// Aktuelle Datenquelle
		/// </summary>
		private IDataSourceReader _CurrentDataSourceReader;

		/// <summary>
		/// Kommando um den Import auszuführen
		/// </summary>
		private RelayICommand _ExecuteCommand;

		/// <summary>
		/// Nach dem Filter gefilterten Zuweisungen
		/// </summary>
		private ObservableCollection<FieldAssignment> _FilteredAssignments;

		/// <summary>
		/// Filtertext um die Zuweisungsliste zu filtern
		/// </summary>
		private string _FilterText;


		/// <summary>
		/// HasLoadingAssignments
		/// </summary>
		private bool _HasLoadingAssignments;

		/// <summary>
		/// IsLoading
		/// </summary>
		private bool _IsLoading;

		/// <summary>
		/// Kommando um Fortschrittsmappings zu laden
		/// </summary>
		private RelayICommand _LoadMapCommand;

		/// <summary>
		/// Anzahl der Ergebnisse für den Live Preview
		/// </summary>
		private IntEnumerable _ResultPreviewRows;

		/// <summary>
		/// Command um Fortschrittsmappings zu speichern
		/// </summary>
		private RelayICommand<MapFileReaderWriterBase> _SaveMapCommand;

		/// <summary>
		/// Aktuelle Datenquelle
		/// </summary>
		private DataSourceBase _SelectedDataSource;


		/// <summary>
		/// ID der ausgewählten Datenquelle
		/// </summary>
		private string _SelectedDataSourceID;

		/// <summary>
		/// Momentan Bearbeitetes Ziel zum zuweisen
		/// </summary>
		private FieldAssignment _SelectedFieldAssignment;

		/// <summary>
		/// Fehler und Warnungen die aufgetreten sind
		/// </summary>
		private ReadOnlyCollection<ICSVValidationResult> _WarningsAndErrors;

		/// <summary>
		/// Abbruch für das Laden der Datei
		/// </summary>
		private CancellationTokenSource cancellationTokenSource;

		/// <summary>
		/// Erstellt ein neues <see cref="CSVImportWindowViewModel"/>
		/// </summary>
		/// <param name="dialog">Der ImportDialog mit dem dieses Bean verknüpft ist</param>
		/// <param name="dispatcher">Dispatcher für das Haupt UI</param>
		public CSVImportWindowViewModel(ICSVImportDialogInternalAccess dialog, Dispatcher dispatcher) {
			this.Dialog = dialog;
			this.Dispatcher = dispatcher;


			AllTargetFields = dialog.GetFieldList();


			List<FieldAssignment> assignments = new List<FieldAssignment>();
			for (int i = 0; i < AllTargetFields.Length; i++) {
				FieldAssignment assignment = new FieldAssignment(i, AllTargetFields[i]);
				// Each assignment reports its own loading state, and the handler below tracks
				// which ones are busy so that errors are only published once all of them are idle.
				assignment.LoadingChanged += AssignmentTarget_LoadingChanged;
				assignments.Add(assignment);
			}
			this.Assignments = assignments.AsReadOnly();

			if (Assignments.Count > 0) {
				SelectedFieldAssignment = Assignments[0];
			}
			// The dictionary of loading assignments is created after the first selection is set,
			// and before UpdateErrors and LoadFile, which read HasLoadingAssignments.
			loadingAssignments = new ConcurrentDictionary<FieldAssignment, byte>();
			UpdateErrors();
			LoadFile();
		}

		/// <summary>
		/// Ereignis: Datei geladen
		/// </summary>
		public event EventHandler<IDataSourceReader> FileLoaded;

		/// <summary>
		/// Ereignis: Ladezustand geändert
		/// </summary>
		public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;

		/// <summary>
		/// Alle Ziele, Schlüssel und Name verfügbar
		/// </summary>
		public TargetField[] AllTargetFields { get; }

		/// <summary>
		/// Alle Zuweisungen die verfügbar sind
		/// </summary>
		public ReadOnlyCollection<FieldAssignment> Assignments { get; }

		/// <summary>
		/// Kommando zur automatischen Zuweisung der Felder
		/// </summary>
		public ICommand AutoAssignCommand {
			get {
				if (_AutoAssignCommand == null) {
					_AutoAssignCommand = new RelayICommand<AutoAssignmentBase>(p => {
						return p != null && CurrentDataSourceReader != null && !IsLoading;
					}, p => {
						IsLoading = true;
						// DisableFileLoad stops LoadFile, including calls from data source change
						// events, from swapping the reader while Assign is reading it.
						DisableFileLoad = true;
						Task.Run(() => {
							try {
								try {
									List<TargetAssignment> results = p.Assign(CurrentDataSourceReader, AllTargetFields);
									if (results == null) {
										return;
									}
									List<string> notAssigned = new List<string>();
									foreach (TargetAssignment item in results) {
										FieldAssignment assignment = Assignments.FindItem(i => {
											return i.Target == item.Target;
										});
										if (assignment != null) {
											assignment.Source = item.Source;
											notAssigned.Add(item.Target.Name);
										}

									}
									if (!notAssigned.IsEmpty()) {
										// The filter text joins names with ';', which is the same
										// separator that FilteredAssignments splits on.
										FilterText = string.Join(";", notAssigned);
									}
								} finally {
									// The flags are reset before UpdateErrors and LoadFile,
									// otherwise LoadFile would return early and the reader would
									// not be reloaded with the new assignments.
									IsLoading = false;
									DisableFileLoad = false;
									UpdateErrors();
									LoadFile();
								}
							} catch (Exception ex) {
								MetroMessageBox.ShowError(ex, MessageBoxButton.OK, null);
							}
						});
					});
				}
				return _AutoAssignCommand;
			}
		}

		/// <summary>
		/// Kommando um eine Feldzuweisung zu mehreren Ziele zu kopieren
		/// </summary>
		public ICommand CopyToAssignmentsCommand {
			get {
				if (_CopyToAssignmentsCommand == null) {
					_CopyToAssignmentsCommand = new RelayICommand<FieldAssignment>(p => {
						return p != null;
					}, p => {
						List<FieldAssignment> targets = CopyToTargetSelectionDialog.Select(Assignments, p);
						if (targets.IsEmpty()) {
							return;
						}
						// Copying goes through XML serialization of the base type, so any source
						// type to be copied must be serializable by the serializer this factory
						// returns.
						XmlSerializer xmlSerializer = CSVImportXMLSerializer.Get(typeof(FieldSourceBase));
						using (MemoryStream ms = new MemoryStream()) {
							xmlSerializer.Serialize(ms, p.Source);
							foreach (FieldAssignment target in targets) {
								// The stream is rewound before each read so every target
								// deserializes its own copy of the same serialized source, rather
								// than all targets sharing one instance.
								ms.Position = 0;
								target.Source = (FieldSourceBase)xmlSerializer.Deserialize(ms);
							}
						}
					});
				}
				return _CopyToAssignmentsCommand;
			}
		}

		/// <summary>
		/// Die aktuell geladene Datei
		/// </summary>
		public IDataSourceReader CurrentDataSourceReader {
			get {
				return _CurrentDataSourceReader;
			}
			private set {
				// The previous reader is disposed before the new one is stored. Anything that
				// still holds the old reader, such as a running import, must not use it after this
				// point.
				_CurrentDataSourceReader?.Dispose();
				_CurrentDataSourceReader = value;
				foreach (FieldAssignment assignment in Assignments) {
					assignment.File = value;
				}
				RaisePropertyChanged(nameof(CurrentDataSourceReader));
				FileLoaded?.Invoke(this, value);
				UpdateErrors();
				// Setting the preview to null makes the getter rebuild it for the new reader on
				// the next read.
				ResultPreviewRows = null;
				// Replacing the reader can start an automatic assignment. That assignment calls
				// LoadFile at its end, which is not a loop only because DisableFileLoad is still
				// set while this setter runs and because the command cannot run while IsLoading is
				// true.
				if (Dialog.AutoAssignOnFileChange && value != null) {
					AutoAssignCommand.ExecuteIfEnabled();
				}

			}
		}
		/// <summary>
		/// Der ImportDialog mit dem dieses Bean verknüpft ist
		/// </summary>
		public ICSVImportDialogInternalAccess Dialog { get; }

		/// <summary>
		/// DisableFileLoad
		/// </summary>
		public bool DisableFileLoad {
			get;
			private set;
		}

		/// <summary>
		/// Dispatcher der dem Haupt UI Thread zugeordnet ist
		/// </summary>
		public Dispatcher Dispatcher { get; }

		/// <summary>
		/// Kommando um den Import auszuführen
		/// </summary>
		public ICommand ExecuteCommand {
			get {
				if (_ExecuteCommand == null) {
					_ExecuteCommand = new RelayICommand(p => {
						return CurrentDataSourceReader != null && !IsLoading;
					}, p => {
						DialogBaseTrace.TraceSource.Enter();
						try {
							List<ICSVValidationResult> result = new List<ICSVValidationResult>();
							List<ICSVValidationResult> warnings = new List<ICSVValidationResult>();

							// Only entries typed Error block the import. Warnings need the user to
							// confirm, and Information entries are ignored.
							foreach (ICSVValidationResult item in WarningsAndErrors) {
								if (item.Type == ErrorType.Warning) {
									warnings.Add(item);
								} else if (item.Type == ErrorType.Error) {
									result.Add(item);
								}
							}

							if (result.Count > 0) {
								MetroMessageBox.Show(string.Join(Environment.NewLine, result.Select(i => i.Message)), StringResourceLoader.Instance.FindString("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
								DialogBaseTrace.TraceSource.TraceInformation("Errors found!");
								return;
							} if (warnings.Count > 0) {
								string display = string.Join(Environment.NewLine, warnings.Select(i => i.Message));

								DialogBaseTrace.TraceSource.TraceInformation("Warnings found");
								if (MetroMessageBox.Show(display, StringResourceLoader.Instance.FindString("warning")?.ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK) {
									return;
								}
								DialogBaseTrace.TraceSource.TraceInformation("Warnings ignored");
							}
							ProgressDialog pd = new ProgressDialog {
								Title = StringResourceLoader.Instance.FindString("import"),
								CanCancel = true,
								IsIndeterminate = true,
								WindowStartupLocation = WindowStartupLocation.CenterOwner,
								SaveWindowStates = false,
								Message = StringResourceLoader.Instance.FindString("preparing")
							};
							// The dispatcher of the calling UI thread is captured, because the
							// progress dialog and message boxes must be touched from that thread
							// while the import runs on the thread pool.
							Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

							IsLoading = true;
							Task.Run(() => {
								string traceName = $"{nameof(ExecuteCommand)}_ImportTask";
								DialogBaseTrace.TraceSource.Enter(traceName);
								try {
									bool success = false;
									try {
										DialogBaseTrace.TraceSource.TraceInformation($"{traceName}: calling PrepareImport");
										Dialog.PrepareImport(CurrentDataSourceReader, dispatcher, pd, AllTargetFields);

										foreach (FieldAssignment assignment in Assignments) {
											assignment.Prepare(CurrentDataSourceReader);
										}

										pd.Message = Dispatcher.Invoke(() => {
											return StringResourceLoader.Instance.FindString("openingFile").ToString();
										});
										pd.Max = CurrentDataSourceReader.NumberOfDateSets;

										dispatcher.Invoke(() => {
											return pd.IsIndeterminate = false;
										});
										pd.Message = Dispatcher.Invoke(() => {
											return StringResourceLoader.Instance.FindString("readingFile").ToString();
										});
										if (Dialog.ParallelImport) {
											DialogBaseTrace.TraceSource.TraceInformation($"{traceName}: Parallel import");
											// In parallel mode, rows are processed in no fixed
											// order. ImportRow and HandleRowException must
											// therefore tolerate concurrent calls.
											Parallel.ForEach(CurrentDataSourceReader, (line, state) => {
												DoIteration(line);
												if (pd.IsCanceled) {
													// Break lets iterations that have already started
													// finish, so a few more rows may be imported after
													// cancel is pressed.
													state.Break();
												}
											});
										} else {
											DialogBaseTrace.TraceSource.TraceInformation($"{traceName}: Serial import");
											foreach (List<string> line in CurrentDataSourceReader) {
												DoIteration(line);
												if (pd.IsCanceled) {
													break;
												}
											}
										}
										pd.IsIndeterminate = true;
										// success is true even after a cancel. PostImport learns
										// of a cancel only through pd.IsCanceled.
										success = true;
									} finally {
										DialogBaseTrace.TraceSource.TraceInformation($"{traceName}: Calling post import: Success: {success}");
										// PostImport always runs, even after an exception, and
										// before the progress dialog is closed.
										Dialog.PostImport(CurrentDataSourceReader, dispatcher, pd, success, AllTargetFields);
									}
								} catch (Exception ex) {
									DialogBaseTrace.TraceSource.TraceError(ex.ToDetailedString());
									_ = dispatcher.Invoke(() => {
										return MetroMessageBox.Show(ex.ToDetailedString(), StringResourceLoader.Instance.FindString("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
									});
								} finally {
									DialogBaseTrace.TraceSource.TraceInformation($"{traceName}: Closing progressdialog");
									dispatcher.Invoke(() => {
										pd.Close();
									});
									DialogBaseTrace.TraceSource.Exit();
								}
							});
							// ShowDialog blocks this handler until the task closes the dialog in
							// its outer finally. IsLoading is cleared only after that.
							pd.ShowDialog();
							DialogBaseTrace.TraceSource.TraceInformation("Progressdialog closed");

							IsLoading = false;

							void DoIteration(List<string> line) {
								// The progress counter advances before the row is read, so rows
								// that fail still count toward Max.
								pd.Increment();
								// currentField and values are kept outside the try so that
								// HandleRowException can see which field failed. values stays null
								// if the failure happened before ImportRow was called.
								TargetField currentField = null;
								Dictionary<string, object> values = null;
								try {
									Dictionary<string, object> row = new Dictionary<string, object>();

									DialogBaseTrace.TraceSource.TraceInformation("Rufe Werte ab...");
									foreach (FieldAssignment assignment in Assignments) {
										currentField = assignment.Target;
										bool skip = false;
										// A source that sets skip leaves the key out of the row
										// entirely, rather than adding a null value.
										object val = assignment.Source.GetResult(line, assignment.Target, ref skip);
										if (!skip) {
											val = Dialog.ConvertCellValue(val, assignment.Target);
											row.Add(assignment.Target.Key, val);
										}
									}
									currentField = null;
									values = row;
									DialogBaseTrace.TraceSource.TraceVerbose("Import Row aufrufen...");
									Dialog.ImportRow(row, AllTargetFields);
									DialogBaseTrace.TraceSource.TraceVerbose("Zeile verarbeitet");
								} catch (Exception ex) {
									// Returning false from HandleRowException rethrows the
									// exception. That ends the import and shows the error through
									// the outer catch.
									if (!Dialog.HandleRowException(ex, line, currentField, values, AllTargetFields)) {
										throw;
									}
								}
							}
						} finally {
							DialogBaseTrace.TraceSource.Exit();
						}
					});
				}
				return _ExecuteCommand;
			}
		}

		/// <summary>
		/// Nach dem Filter gefilterten Zuweisungen
		/// </summary>
		public ObservableCollection<FieldAssignment> FilteredAssignments {
			get {
				if (_FilteredAssignments == null) {
					_FilteredAssignments = new ObservableCollection<FieldAssignment>();
					string[] filterList = null;
					// The filter holds semicolon-separated terms. A field is shown if its key or
					// name contains any term, ignoring case. For example, "id;name" matches
					// "UserId". An empty filter or one made only of semicolons shows every field.
					if (FilterText != null) {
						filterList = FilterText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
					}
					if (filterList != null && filterList.Length == 0) {
						filterList = null;
					}
					foreach (FieldAssignment item in Assignments) {
						if (filterList != null) {
							bool show = false;
							for (int i = 0; i < filterList.Length; i++) {
								if (item.Target.Key.Contains(filterList[i], StringComparison.OrdinalIgnoreCase) || item.Target.Name.Contains(filterList[i], StringComparison.OrdinalIgnoreCase)) {
									show = true;
									break;
								}
							}
							if (!show) {
								continue;
							}
						}
						_FilteredAssignments.Add(item);
					}
				}
				return _FilteredAssignments;
			}
			set {
				_FilteredAssignments = value;
				RaisePropertyChanged(nameof(FilteredAssignments));
			}
		}

		/// <summary>
		/// Filtertext um die Zuweisungsliste zu filtern
		/// </summary>
		public string FilterText {
			get {
				return _FilterText;
			}
			set {
				_FilterText = value;
				RaisePropertyChanged(nameof(FilterText));
				// Setting the list to null makes the getter rebuild it from the new filter text on
				// the next read.
				FilteredAssignments = null;
			}
		}

		/// <summary>
		/// Sind Fehler oder Waarnungen vorhanden?
		/// </summary>
		public bool HasErrorOrWarning { get { return WarningsAndErrors != null && WarningsAndErrors.Count > 0; } }

		/// <summary>
		/// HasLoadingAssignments
		/// </summary>
		public bool HasLoadingAssignments {
			get {
				return _HasLoadingAssignments;
			}
			private set {
				_HasLoadingAssignments = value;
				RaisePropertyChanged(nameof(HasLoadingAssignments));
			}
		}

		/// <summary>
		/// IsLoading
		/// </summary>
		public bool IsLoading {
			get {
				return _IsLoading;
			}
			set {
				_IsLoading = value;
				RaisePropertyChanged(nameof(IsLoading));
				IsLoadingChanged?.Invoke(this, value);
			}
		}

		/// <summary>
		/// Kommando um Fortschrittsmappings zu laden
		/// </summary>
		public ICommand LoadMapCommand {
			get {
				if (_LoadMapCommand == null) {
					_LoadMapCommand = new RelayICommand(p => {
						List<string> allExtensions = new List<string>();
						StringBuilder filter = new StringBuilder();
						filter.Join("|", UIActions<MapFileReaderWriterBase>.All, rw => {
							string ext = "*" + rw.NormalizedFileExtension;
							allExtensions.Add(ext);
							return rw.Info.Name + " (" + ext + ")" + "|" + ext;
						});
						// An entry listing every extension is put first, so the dialog opens with
						// all map formats shown.
						filter.Insert(0, StringResourceLoader.Instance.FindString("all") + " (" + string.Join("; ", allExtensions) + ")" + "|" + string.Join(";", allExtensions) + "|");
						OpenFileDialog ofd = new OpenFileDialog {
							Filter = filter.ToString()
						};
						if (ofd.ShowDialog() != true) {
							return;
						}
						MapFileReaderWriterBase mapReader = UIActions<MapFileReaderWriterBase>.All.FindItem(rw => {
							// The map reader is chosen by file extension, and the first registered
							// reader whose extension matches wins.
							return ofd.FileName.EndsWith(rw.NormalizedFileExtension, StringComparison.InvariantCultureIgnoreCase);
						});
						if (mapReader == null) {
							return;
						}

						IsLoading = true;
						DisableFileLoad = true;
						Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
						Task.Run(() => {
							try {
								try {
									List<TargetAssignment> assignments;
									using (FileStream ms = File.OpenRead(ofd.FileName)) {
										assignments = mapReader.Read(ms, SelectedDataSource, AllTargetFields, dispatcher);
									}
									// Every target that the map file does not mention is marked
									// below as excluded from a later map save.
									List<FieldAssignment> notIncludetAssignments = new List<FieldAssignment>(Assignments);
									foreach (TargetAssignment item in assignments) {
										{
											FieldAssignment assignment = Assignments.FindItem(i => {
												return i.Target == item.Target;
											});
											if (assignment != null) {
												// Sources are assigned on the UI thread, because
												// setting a source can notify bindings.
												dispatcher.Invoke(() => {
													assignment.Source = item.Source;
													notIncludetAssignments.Remove(assignment);
												});
											}
										}
									}
									dispatcher.Invoke(() => {
										foreach (FieldAssignment item in notIncludetAssignments) {
											item.IncludeInMapSave = false;
										}
									});
								} finally {
									IsLoading = false;
									DisableFileLoad = false;
									UpdateErrors();
									LoadFile();
								}
							} catch (Exception ex) {
								MetroMessageBox.ShowError(ex, MessageBoxButton.OK, null);
							}
						});

					});
				}
				return _LoadMapCommand;
			}
		}

		/// <summary>
		/// Anzahl der Ergebnisse für den Live Preview
		/// </summary>
		public IntEnumerable ResultPreviewRows {
			get {
				if (_ResultPreviewRows == null && CurrentDataSourceReader != null) {
					// The preview offers NumberOfDateSets - 1 rows. For example, with 11 data sets
					// it offers 10 rows.
					_ResultPreviewRows = new IntEnumerable(CurrentDataSourceReader.NumberOfDateSets - 1);
				}
				return _ResultPreviewRows;
			}
			private set {
				_ResultPreviewRows = value;
				RaisePropertyChanged(nameof(ResultPreviewRows));
			}
		}

		/// <summary>
		/// Command um Fortschrittsmappings zu speichern
		/// </summary>
		public ICommand SaveMapCommand {
			get {
				if (_SaveMapCommand == null) {
					_SaveMapCommand = new RelayICommand<MapFileReaderWriterBase>(p => {
						return p != null && !p.IsReadonly && !IsLoading;
					}, (mapWriter) => {
						// The same check is made in CanExecute. It is repeated here for callers
						// that execute the command without checking it first.
						if (mapWriter.IsReadonly) {
							throw new ArgumentException(mapWriter.GetType().FullName + " is read only!");
						}
						List<TargetAssignment> assignments = GetListOfAssignmentsToSaveForFileMap();
						if (assignments.IsEmpty()) {
							return;
						}
						if (!mapWriter.ValidateWrite(assignments)) {
							return;
						}
						SaveFileDialog sfd = new SaveFileDialog {
							Filter = mapWriter.Info.Name + " (*" + mapWriter.NormalizedFileExtension + ")" + "|*" + mapWriter.NormalizedFileExtension
						};
						if (sfd.ShowDialog() != true) {
							return;
						}

						IsLoading = true;

						try {
							try {
								using (FileStream fs = File.Open(sfd.FileName, FileMode.Create)) {
									mapWriter.Write(fs, SelectedDataSource, assignments);
								}
							} finally {
								IsLoading = false;
							}
						} catch (Exception ex) {

							MetroMessageBox.Show(ex.ToString(), StringResourceLoader.Instance.FindString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
						}
					});
				}
				return _SaveMapCommand;
			}
		}

		/// <summary>
		/// Aktuelle Datenquelle
		/// </summary>
		public DataSourceBase SelectedDataSource {
			get {
				if (_SelectedDataSource == null) {
					// The source is looked up lazily by SelectedDataSourceID. If no source
					// matches, the lookup is repeated on every read.
					SelectedDataSource = UIActions<DataSourceBase>.All.FindItem(i => i.ID == SelectedDataSourceID);
				}
				return _SelectedDataSource;
			}
			set {
				if (_SelectedDataSource != null) {
					_SelectedDataSource.IsValidAndCanReadChanged -= SelectedDataSource_IsValidAndCanReadChanged;
				}
				_SelectedDataSource = value;
				if (_SelectedDataSource != null) {
					_SelectedDataSource.IsValidAndCanReadChanged += SelectedDataSource_IsValidAndCanReadChanged;
					// Setting the source calls the change handler directly, so errors are
					// refreshed and the file is reloaded at once without waiting for an event.
					SelectedDataSource_IsValidAndCanReadChanged(_SelectedDataSource, _SelectedDataSource.IsValidAndCanRead);
				} else {
					SelectedDataSource_IsValidAndCanReadChanged(null, false);
				}
				RaisePropertyChanged(nameof(SelectedDataSource));
			}
		}

		/// <summary>
		/// Momentan ausgewählte Datenquelle
		/// </summary>
		public string SelectedDataSourceID {
			get {
				if (_SelectedDataSourceID == null) {
					_SelectedDataSourceID = UIActions<DataSourceBase>.All.FirstOrDefault()?.ID;
				}
				return _SelectedDataSourceID;
			}
			set {
				_SelectedDataSourceID = value;
				RaisePropertyChanged(nameof(SelectedDataSourceID));
			}
		}

		/// <summary>
		/// Momentan Bearbeitetes Ziel zum zuweisen
		/// </summary>
		public FieldAssignment SelectedFieldAssignment {
			get {
				return _SelectedFieldAssignment;
			}
			set {
				_SelectedFieldAssignment = value;
				RaisePropertyChanged(nameof(SelectedFieldAssignment));
			}
		}

		/// <summary>
		/// Fehler die beim validieren aufgetreten sind
		/// </summary>
		public ReadOnlyCollection<ICSVValidationResult> WarningsAndErrors {
			get {
				return _WarningsAndErrors;
			}
			private set {
				_WarningsAndErrors = value;
				RaisePropertyChanged(nameof(WarningsAndErrors));
				RaisePropertyChanged(nameof(HasErrorOrWarning));
			}
		}

		/// <summary>
		/// Ereignis: Ladezustand der Projektzuweisungen wurde geändert
		/// </summary>
		/// <param name="assignment">Die Projektzuweisung wo der Zustand geändert wurde</param>
		/// <param name="e">Neuer Aktueller Zustand</param>
		private void AssignmentTarget_LoadingChanged(FieldAssignment assignment, LSGenericEventArgs<bool> e) {
			if (e.Value) {
				// The byte value is unused. The concurrent dictionary serves as a thread-safe set,
				// because loading changes may arrive from several threads.
				_ = loadingAssignments.TryAdd(assignment, 0);
			} else {
				_ = loadingAssignments.TryRemove(assignment, out _);
			}
			bool hasLoadingAssignments = loadingAssignments.Count > 0;
			HasLoadingAssignments = hasLoadingAssignments;
			// While any assignment is still loading, validation is deferred. The last assignment
			// to finish triggers UpdateErrors.
			if (hasLoadingAssignments) {
				return;
			}
			UpdateErrors();
		}

		/// <summary>
		/// Holt die Zuweisungen die gespeichert werden können
		/// </summary>
		/// <returns>Die zu speichernden Zuweisungen oder <see langword="null"/>, wenn abgebrochen wurde</returns>
		private List<TargetAssignment> GetListOfAssignmentsToSaveForFileMap() {
			List<TargetAssignment> assignments = new List<TargetAssignment>();
			List<string> notIncludeTargets = new List<string>();
			foreach (FieldAssignment item in Assignments) {
				if (!item.IncludeInMapSave) {
					notIncludeTargets.Add(item.Target.Name);
				} else {
					assignments.Add(new TargetAssignment(item.Target, item.Source));
				}
			}
			// Cancelling this prompt returns null instead of an empty list.
			if (notIncludeTargets.Count > 0 && MetroMessageBox.Show(StringResourceLoader.Instance.FindString("csvImportMapFileFieldsXAreNotSavedQuestion", string.Join(", ", notIncludeTargets)), StringResourceLoader.Instance.FindString("csvImportMapFile"), MessageBoxButton.OKCancel, MessageBoxImage.Information) != MessageBoxResult.OK) {
				return null;
			}
			return assignments;
		}

		/// <summary>
		/// Lädt die aktuell gewählte Datei erneut
		/// </summary>
		private void LoadFile() {
			if (DisableFileLoad) {
				return;
			}
			if (SelectedDataSource == null || !SelectedDataSource.IsValidAndCanRead) {
				CurrentDataSourceReader = null;
				return;
			}
			// A previous load is cancelled only in the sense that its token stops it from clearing
			// IsLoading and from storing its reader. The older task still runs.
			cancellationTokenSource?.Cancel();
			IsLoading = true;
			cancellationTokenSource = new CancellationTokenSource();
			// The token is read before the task starts, so each task keeps the token of its own load.
			CancellationToken token = cancellationTokenSource.Token;
			Task.Run(delegate () {
				try {
					IDataSourceReader reader = SelectedDataSource.GetDataSourceReader();

					if (token.IsCancellationRequested) {
						reader?.Dispose();
					} else {
						CurrentDataSourceReader = reader;
					}
				} catch (Exception ex) {
					CurrentDataSourceReader = null;
					if (MetroMessageBox.ShowError(ex, MessageBoxButton.OKCancel, null) == MessageBoxResult.OK) {
						// Choosing OK in the error box retries the load. Each retry starts a new
						// task, so repeated failures do not grow the call stack.
						LoadFile();
					}
				}
				// Only the most recent load clears IsLoading. Earlier loads that were superseded
				// leave it set for the newer load to reset.
				if (!token.IsCancellationRequested) {
					IsLoading = false;
				}
			});
		}

		/// <summary>
		/// Ereignis: Datenquelle gültig oder gelesen wurde geändert
		/// </summary>
		/// <param name="source">Die Datenquelle</param>
		/// <param name="e">Neuer Zustand</param>
		private void SelectedDataSource_IsValidAndCanReadChanged(DataSourceBase source, LSGenericEventArgs<bool> e) {
			UpdateErrors();
			LoadFile();
		}

		/// <summary>
		/// Aktualisiert die Fehler und Warnungen
		/// </summary>
		private void UpdateErrors() {
			List<ICSVValidationResult> reasons = new List<ICSVValidationResult>();
			// UpdateErrors requires a selected data source. The constructor calls it, so at least
			// one DataSourceBase must be registered.
			if (SelectedDataSource == null) {
				throw new InvalidOperationException();
			}
			reasons.AddRange(SelectedDataSource.Errors);
			// Assignment checks and Dialog.Validate run only if the source can be read. Otherwise
			// only the source's own errors are listed.
			if (SelectedDataSource.IsValidAndCanRead) {
				bool hasValue = false;
				Dictionary<TargetField, FieldSourceBase> assignments = new Dictionary<TargetField, FieldSourceBase>();

				foreach (FieldAssignment assignment in Assignments) {
					assignments.Add(assignment.Target, assignment.Source);
					RowResults results = assignment.Results;
					if (results != null) {
						if (results.HasError || results.HasWarning) {
							reasons.Add(new AssignmentWithWarningOrError(assignment, results.HasWarning, results.HasError, results.SingleError));
						}
						if (results.HasValue) {
							hasValue = true;
						}
					}
				}
				// If no assignment produced any value, the import is blocked with an error.
				if (!hasValue) {
					reasons.Add(new ErrorFromResourceString(ErrorType.Error, "noFieldsAssigned"));
				}
				Dialog.Validate(CurrentDataSourceReader, assignments, reasons);
			}





			// Errors are computed but not published while assignments are loading, so the list
			// does not flicker with half-finished results. The deferred call from
			// AssignmentTarget_LoadingChanged publishes them later.
			if (HasLoadingAssignments) {
				return;
			}
			WarningsAndErrors = reasons.AsReadOnly();
		}

		/// <summary>
		/// Fehler oder Warnung einer Feldzuweisung
		/// </summary>
		private class AssignmentWithWarningOrError : ICSVValidationResult {

			/// <summary>
			/// Erstellt ein neues <see cref="AssignmentWithWarningOrError"/>
			/// </summary>
			/// <param name="field">Die Feldzuweisung oder <see langword="null"/></param>
			/// <param name="hasWarning">Warnung</param>
			/// <param name="hasError">Fehler</param>
			/// <param name="singleError">RowResult das den einzigen Fehler zurückgegeben hat</param>
			public AssignmentWithWarningOrError(FieldAssignment field, bool hasWarning, bool hasError, RowResult singleError) {
				Field = field;
				HasWarning = hasWarning;
				HasError = hasError;
				SingleError = singleError;
			}

			/// <summary>
			/// Das Kommando, welches bei doppelt klick ausgeführt wird (ShowDetailsCommand)
			/// </summary>
			public ICommand DoubleClickCommand { get { return Field.ShowResultDetailsCommand; } }

			/// <summary>
			/// Die Quelle des Fehlers (das Zielfeld)
			/// </summary>
			public string ErrorSource { get { return Field.Target.Name; } }

			/// <summary>
			/// Das Feld um welches es geht oder <see langword="null"/>
			/// </summary>
			public FieldAssignment Field { get; }

			/// <summary>
			/// Gibt an, ob ein Fehler vorliegt
			/// </summary>
			public bool HasError { get; }

			/// <summary>
			/// Gibt an, ob eine Warnung vorliegt
			/// </summary>
			public bool HasWarning { get; }

			/// <summary>
			/// Die Nachricht welche der Benutzer sieht
			/// </summary>
			public string Message {
				get {
					// The message of a single failing row takes precedence over the generic error
					// and warning texts.
					if (SingleError != null && SingleError.Error != null) {
						return SingleError.Error.Message;
					}
					if (HasError && HasWarning) {
						return StringResourceLoader.Instance.FindString("csvImportFieldAssignmentXHasErrorAndWarningMessage", Field.Target.Name);
					}
					if (HasError) {
						return StringResourceLoader.Instance.FindString("csvImportFieldAssignmentXHasErrorMessage", Field.Target.Name);
					}
					if (HasWarning) {
						return StringResourceLoader.Instance.FindString("csvImportFieldAssignmentXHasWarningMessage", Field.Target.Name);
					}
					return null;
				}
			}

			/// <summary>
			/// RowResult das den einzigen Fehler zurückgegeben hat, wenn vorhanden
			/// </summary>
			public RowResult SingleError { get; }

			/// <summary>
			/// Typ der Fehlermeldung
			/// </summary>
			public ErrorType Type {
				get {
					// Error outranks Warning, so an entry with both is handled as a blocking
					// error.
					if (HasError) {
						return ErrorType.Error;
					} else if (HasWarning) {
						return ErrorType.Warning;
					} else {
						return ErrorType.Information;
					}
				}
			}
		}

		/// <summary>
		/// Dialog um mehrere Element im Feld auszuwählen
		/// </summary>
		private class CopyToTargetSelectionDialog : IEnumerableAuswahlDialog<FieldAssignment, TargetField> {

			/// <summary>
			/// Erstellt ein neues <see cref="CopyToTargetSelectionDialog"/>
			/// </summary>
			/// <param name="sourceName">Name der Quelle</param>
			/// <param name="targets">Zu verarbeitende Elemente</param>
			private CopyToTargetSelectionDialog(string sourceName, IEnumerable<FieldAssignment> targets) : base(targets, StringResourceLoader.Instance.FindString("selectTargets") + " - " + sourceName, true, WindowStartupLocation.CenterOwner, true) {
			}

			/// <summary>
			/// Welche ID soll vom Objekt zurückgegeben werden? Wenn null, dann wird das ganze Objekt zurückgegeben
			/// </summary>
			protected override string SelectedValuePath { get { return nameof(FieldAssignment.Target); } }

			/// <summary>
			/// Bietet einen Dialog, um mehrere Feldzuweisungen auszuwählen
			/// </summary>
			/// <param name="allItems">Alle zur Verfügung stehenden Feldzuweisung</param>
			/// <param name="selectedItem">Die Feldzuweisung, deren Quelle kopiert werden soll</param>
			/// <returns>Liste von ausgewählten Feldzuweisungen</returns>
			public static List<FieldAssignment> Select(IEnumerable<FieldAssignment> allItems, FieldAssignment selectedItem) {
				// Returns null when there is no source to copy or when the dialog is cancelled.
				if (selectedItem == null || selectedItem.Source == null) {
					return null;
				}
				List<FieldAssignment> items = new List<FieldAssignment>();
				foreach (FieldAssignment item in allItems) {
					// The source assignment is left out of the choices, so its source is not
					// copied onto itself.
					if (item != selectedItem) {
						items.Add(item);
					}
				}
				CopyToTargetSelectionDialog dialog = new CopyToTargetSelectionDialog(selectedItem.Target.Name, items);
				if (dialog.ShowDialog() != true) {
					return null;
				}
				items = new List<FieldAssignment>();
				foreach (FieldAssignment item in dialog.SelectedItems) {
					items.Add(item);
				}
				return items;
			}

			/// <summary>
			/// Filter ob ein Item in die Suche eingebunden werden soll
			/// </summary>
			/// <param name="item">Element das geprüft werden soll</param>
			/// <param name="searchText">Suchtext nachdem geprüft werden soll. Wenn null, dann keine Filter um leere Felder anzuzeigen</param>
			/// <returns>Ob das Element angezeigt werden soll</returns>
			protected override bool Filter(FieldAssignment item, string searchText) {
				if (string.IsNullOrEmpty(searchText)) {
					return true;
				}
				if (item.Target.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
				if (item.Target.Key.Contains(searchText, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
				return false;
			}

			/// <summary>
			/// Enthält die spalten die im Dialog zur Verfügung stehen soliiten
			/// </summary>
			/// <returns>Alle Spalten</returns>
			protected override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {
				return new AuswahlBaseColumnInfo[] {
					new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("name"),new Binding(nameof(FieldAssignment.Target) +"."+ nameof(FieldAssignment.Target.Name))),
					new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("type"),new Binding(nameof(FieldAssignment.Target) +"."+ nameof(FieldAssignment.Target.TargetType))
					{
						Converter = TypeToStringConverter.Instace
					}),
				};
			}
		}
	}
}
