/*
 * Starts the desktop application and holds its process-wide state. Main calls
 * DoApplicationInitilisation, which exits early if the named mutex already exists. It then loops
 * in InitializeApplication, loading config.xml from SettingsDir, opening the MySQL connection and
 * setting up query logging, until this succeeds or the user gives up. After that it logs in,
 * builds the main window and runs the message loop. Each window passed to OnWindowAdded gets
 * Escape-to-close, saved window state, theme resources, overlay blur and, for list views, a CSV
 * export button. Once the main window loads, settings are checked against the database in the
 * background, and the changelog is shown once per assembly version.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Diagnostics;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Services;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.SaveWindowState;
using MahApps.Metro.IconPacks;
using Microsoft.Win32;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using MahApps.Metro.Controls;
using SplashScreen = de.BrileTia.WELDELIO.WWS.GUI.SplashScreen;

namespace de.BrileTia.WELDELIO.WWS
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : AppEx
	{
		/// <summary>
		/// A second process finds this mutex with TryOpenExisting and stops; the first process owns
		/// it until Run returns.
		/// </summary>
		public const string MutexName = "WELDELIO WWS Mutex";
		public static readonly string ConfigFilePath;
		public static readonly string DebugDir;
		public static readonly string SettingsDir;
		public static readonly DateTime StartupTime;
		public static readonly WWSVersionInfo VersionInfo;
		public static readonly TraceSource WWSTrace;
		/// <summary>
		/// Guards debugQueryLogFileWriter, which SetDebugSettings replaces and
		/// DebugQueryLog_CommandCreation writes to, possibly from other threads.
		/// </summary>
		private static readonly object debugQueryLogFileSteamLock = new object();
		private static StreamWriter debugQueryLogFileWriter;
		/// <summary>
		/// The one live handler: OpenConnection disposes and replaces it, and
		/// DoApplicationInitilisation disposes it when the application ends.
		/// </summary>
		private static MySqlHandler mysqlHandler = null;
		private FieldInfo _MetroWindowOverlayBoxField = null;

		/// <summary>
		/// SettingsDir must be chosen, and optionally wiped, before ConfigFilePath, DebugDir and
		/// the window-state directory are derived from it.
		/// </summary>
		static App()
		{
			SaveWindowStatesSerializer = new XMLSaveWindowStatesSerializer();
			WWSTrace = new TraceSource("WELDELIO-WWS", Debugger.IsAttached ? SourceLevels.Verbose : SourceLevels.Information);

			// IndexOf == 0 means the executable path starts with TESTPLATFORM, ignoring case; only
			// then, with a debugger attached, do settings live in a settings folder next to the
			// executable.
			if (Debugger.IsAttached && Process.GetCurrentProcess().MainModule.FileName.IndexOf("TESTPLATFORM", StringComparison.InvariantCultureIgnoreCase) == 0)
				SettingsDir = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "settings");
			else
				SettingsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrileTia", "WeldelioWWS");

			// The resetsettings argument deletes the whole settings folder recursively, including
			// config.xml, window states and debug logs. Errors such as a missing folder are
			// ignored, and the missing config then sends InitializeApplication to the settings
			// dialog.
			if (CommandLineArgument.ContainsKey("resetsettings"))
			{
				try
				{
					Directory.Delete(SettingsDir, true);
				}
				catch (Exception)
				{
				}
			}

			ConfigFilePath = Path.Combine(SettingsDir, "config.xml");

			// Saved window states go into the same settings folder and use the serializer created
			// above.
			SaveWindowStates.ForceDirectory = SettingsDir;
			SaveWindowStates.Serializer = SaveWindowStatesSerializer;

			DebugDir = Path.Combine(SettingsDir, "Debug");
			StartupTime = DateTime.Now;
			VersionInfo = new WWSVersionInfo();

		}

		public App() : base()
		{
			// Overriding the metadata on DependencyObject applies to every element type, so
			// tooltips stay open for as long as the pointer rests on them.
			ToolTipService.ShowDurationProperty.OverrideMetadata(
				typeof(DependencyObject),
				new FrameworkPropertyMetadata(int.MaxValue));

			InitializeComponent();
		}

		/// <summary>
		/// The Location of The Changelog
		/// </summary>
		public static string ChangeLogFileLocation
		{
			get
			{
				// The path is relative to the executable: two folders up, then doc\changes.txt.
				// ShowChangeLog opens the viewer only if this file exists.
				return Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "..", "..", "doc", "changes.txt");
			}
		}

		/// <summary>
		/// Current Application Settings.
		/// </summary>
		/// <remarks>
		/// Only change this if you know what you are doing.
		/// </remarks>
		public static LocalApplicationSettings Config
		{
			get
			{
				return LocalApplicationSettings.Current;
			}
		}

		internal static XMLSaveWindowStatesSerializer SaveWindowStatesSerializer { get; }

		/// <summary>
		/// overlayBox is a non-public field of MetroWindow, so it is read by reflection. The
		/// FieldInfo is looked up once and then reused for every window.
		/// </summary>
		private FieldInfo MetroWindowOverlayBoxField
		{
			get
			{
				if(this._MetroWindowOverlayBoxField == null)
					this._MetroWindowOverlayBoxField = typeof(MetroWindow).GetField("overlayBox", BindingFlags.NonPublic | BindingFlags.Instance);
				return this._MetroWindowOverlayBoxField;
			}
			
		}

		/// <summary>
		/// This event will be called after a success full change of the application Settings.
		/// </summary>
		public static event EventHandler SettingsChanged;
		/// <summary>
		/// Every failure, including a missing file raised as FileNotFoundException, is wrapped in
		/// SettingsException. This lets InitializeApplication tell a missing config (open the
		/// settings dialog) from an unreadable one (show an error and stop).
		/// </summary>
		public static void LoadSettings()
		{
			try
			{
				if (File.Exists(ConfigFilePath))
				{
					LocalApplicationSettings.Current = File.ReadAllText(ConfigFilePath).XmlDeserialize<LocalApplicationSettings>();
					// enableGlobalQueryLog.txt is looked up relative to the current working
					// directory. It turns query logging on regardless of the saved value, but it
					// is checked only when config.xml exists.
					if(File.Exists("enableGlobalQueryLog.txt"))
					{
						LocalApplicationSettings.Current.Debug.LogQuerys = true;
					}
				}
				else
					throw new FileNotFoundException();
			}
			catch (Exception ex)
			{
				throw new SettingsException("SettingsException_NOMESSAGE", ex);
			}
		}
		/// <summary>
		/// Opens a connection (disposes the old one).
		/// </summary>
		/// <exception cref="MySqlException">If he connection cannot be opened.</exception>
		public static void OpenConnection(Action<int, MySqlConnection> onCreated = null)
		{
			WWSTrace.Enter();
			try
			{
				WWSTrace.TraceInformation("Trying to open connection");
				// The old handler is disposed before the new one is built. If Connect then fails,
				// the new unconnected handler stays assigned and the exception reaches the caller.
				if (mysqlHandler != null)
					mysqlHandler.Dispose();
				mysqlHandler = new MySqlHandler(Config.DataBase);
				try
				{
					mysqlHandler.Connect(onCreated);
				}
				catch (Exception ex)
				{
					WWSTrace.TraceInformation("Failed to open Connection " + ex.Message);
					// Rethrown unchanged, so InitializeApplication can offer to edit the settings
					// or retry.
					throw;
				}
			}
			finally
			{
				WWSTrace.Exit();
			}
		}
		/// <summary>
		/// Sets the Settings and reconnects to the database.
		/// </summary>
		public static void SetSettingsAndConnect(LocalApplicationSettings settings)
		{
			// The new settings become current before connecting, so they stay current even if
			// OpenConnection throws.
			LocalApplicationSettings.Current = settings;
			OpenConnection();
		}

		public static void ShowQueryTesting(bool startTestingOnLoad)
		{
			QueryTests queryTests = new QueryTests(startTestingOnLoad);
			queryTests.ShowDialog();
		}
		/// <summary>
		/// ValidateSettings runs on the thread pool and reaches the UI only through
		/// Dispatcher.Invoke.
		/// </summary>
		public static void ValidateSettingsAsync()
		{
			Task.Run(() => ((App)Current).ValidateSettings());
		}
		/// <summary>
		/// The splash is closed first so the modal dialog is not hidden behind it; callers reopen
		/// it themselves. SettingsChanged fires only when the dialog returns true, with the dialog
		/// as sender.
		/// </summary>
		internal static bool EditSettings()
		{
			EditSettingsDialog dialog = new EditSettingsDialog();
			SplashScreen.CloseWindow();
			if (dialog.ShowDialog() == true)
			{
				SettingsChanged?.Invoke(dialog, EventArgs.Empty);
				return true;
			}
			return false;
		}

		/// <summary>
		/// WPF windows need a single-threaded apartment thread.
		/// </summary>
		[STAThread]
		internal static void Main()
		{
			try
			{
				DoApplicationInitilisation();
			}
			finally
			{
				// These steps run even if initialisation throws, so trace output is flushed and
				// the query log file is closed.
				Trace.Close();
				debugQueryLogFileWriter?.Dispose();
				debugQueryLogFileWriter = null;
			}
		}

		/// <summary>
		/// With LogQuerys on, every command the current connection handler creates is written to a
		/// new log file in DebugDir.
		/// </summary>
		internal static void SetDebugSettings()
		{
			// CreateDirectory does nothing if the folder already exists.
			Directory.CreateDirectory(DebugDir);
			lock (debugQueryLogFileSteamLock)
			{
				// The old writer is always closed and the handler removed first. Removing a
				// handler that was never added has no effect, so repeated calls never attach it
				// twice. Each call with LogQuerys on starts a new file named
				// Querys_yyyyMMdd_HHmmss.log.
				debugQueryLogFileWriter?.Dispose();
				debugQueryLogFileWriter = null;
				ConnectionHandler.Current.CommandCreation -= DebugQueryLog_CommandCreation;
				if (Config.Debug.LogQuerys)
				{
					debugQueryLogFileWriter = new StreamWriter(Path.Combine(DebugDir, $"Querys_{DateTime.Now:yyyyMMdd_HHmmss}.log")) { AutoFlush = true };
					ConnectionHandler.Current.CommandCreation += DebugQueryLog_CommandCreation;
				}
			}
		}

		/// <summary>
		/// Writes one line with a millisecond timestamp and the command text, then one tab-indented
		/// name = value line per parameter. Holding the lock keeps one command's lines together and
		/// stops writing while SetDebugSettings swaps the writer.
		/// </summary>
		private static void DebugQueryLog_CommandCreation(object sender, ConnectionHandler.CommandCreationEventArgs e)
		{
			// Commands are created on any thread.
			lock (debugQueryLogFileSteamLock)
			{
				debugQueryLogFileWriter?.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {e.DbCommand.CommandText}");
				foreach (System.Data.Common.DbParameter parameter in e.DbCommand.Parameters)
					debugQueryLogFileWriter?.WriteLine($"\t{parameter.ParameterName} = {parameter.Value}");
			}
		}

		protected override TTargetWindow OnSendCommandToWindowOpenNewWindow<TTargetWindow, TParam>()
		{
			// Relies on MainWindow having been set to the application's MainWindow type by
			// CreateMainWindow.
			return ((MainWindow)MainWindow).SendCommandToWindowOpenNewWindow<TTargetWindow, TParam>();
		}

		/// <summary>
		/// Loaded sets up the overlay blur once, DataContextChanged adds the export button for list
		/// views, and PreviewKeyUp closes the window on Escape.
		/// </summary>
		protected override void OnWindowAdded(Window window)
		{
			window.Loaded += NewWindow_LoadedFireOnce;
			window.DataContextChanged += NewWindow_DataContextChanged;
			window.PreviewKeyUp += NewWindowEscapePressed_PreviewKeyUp;

			// Saving window state is on by default; a window class opts out with
			// NoWindowStateSaveAttribute.
			if (!Attribute.IsDefined(window.GetType(), typeof(NoWindowStateSaveAttribute)))
			{
				SaveWindowStates.SetIsEnabled(window, true);
			}

			// SetResourceReference keeps the glow following the accent brush when resources
			// change, while FindResource copies the current animation once.
			window.SetResourceReference(MetroWindow.GlowBrushProperty, "MahApps.Brushes.Accent");
			window.SetValue(MetroWindow.OverlayFadeInProperty, FindResource("OverlayFasterSemiFadeIn"));
			window.SetValue(MetroWindow.OverlayFadeOutProperty, FindResource("OverlayFasterSemiFadeOut"));

			// Unbounded maximum sizes are capped to the primary screen. For example, a window left
			// at MaxHeight infinity gets SystemParameters.PrimaryScreenHeight.
			if (double.IsPositiveInfinity(window.MaxHeight))
				window.MaxHeight = SystemParameters.PrimaryScreenHeight;
			if (double.IsPositiveInfinity(window.MaxWidth))
				window.MaxWidth = SystemParameters.PrimaryScreenWidth;
		}

		/// <summary>
		/// Registered only when no debugger is attached. Failures while writing the dump or trace
		/// are swallowed so the message box still appears, after which Environment.Exit(0) ends the
		/// process.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
		    try
            {
		        Debugging.DumpCurrentException($"WWS_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}.dmp");
                Trace.TraceError(e.ExceptionObject.ToString());
            }
		    catch (Exception)
		    {
            }

            MessageBox.Show("Es ist ein nicht abgefangener Fehler aufgetreten!\r\n\r\nBITTE SENDEN SIE EINEN SCREENSHOT DIESER NACHRICHT AN support@vendor.example!\r\n\r\n" + e.ExceptionObject.ToString(), "Fehler!");
			Environment.Exit(0);
		}

		private static void DoApplicationInitilisation()
		{
			WWSTrace.Enter();
			try
			{
				// Created before the mutex check, which already looks up its message text through
				// CurrentAppEx.FindString.
				App application = new App();

				//Dont allow more then one session at once!
				if (Mutex.TryOpenExisting(MutexName, out Mutex testMutex))
				{
                    MessageBox.Show(CurrentAppEx.FindString("appAlreadyOpenMessage"), CurrentAppEx.FindString("appAlreadyOpen"), MessageBoxButton.OK, MessageBoxImage.Information);
					WWSTrace.TraceInformation("Mutex does Exist! Exiting...");
					return;
				}

				// initiallyOwned is true, and the using keeps the mutex until Run has returned and
				// cleanup has finished.
				using (Mutex mutex = new Mutex(true, MutexName))
				{
					// With a debugger attached the handler is left out, so the debugger sees
					// unhandled exceptions itself.
					if (!Debugger.IsAttached)
						AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

					try
					{
						SplashScreen.ShowWindow();
						// false means the user gave up on settings or connection; the finally
						// block still disposes the handler and closes the splash.
						if (!InitializeApplication())
							return;

						SplashScreen.SetText("Serching for windowsettings...");
						SearchAdditionalXMlSettingTypes();
						SplashScreen.SetText("Login...");
						PermissionManager permissionManager = new PermissionManager();
						// Login from command-line arguments is tried first. If it fails, the
						// splash is closed for the interactive login and shown again after it
						// succeeds.
						if (!permissionManager.LoginWithEnvironmentArgs())
						{
							SplashScreen.CloseWindow();
							if (!permissionManager.Login(true))
							{
								WWSTrace.TraceInformation("Login Failed!");
								return;
							}
							SplashScreen.ShowWindow();
						}
						SplashScreen.SetText("Creating MainWindow...");
						application.CreateMainWindow();

						SplashScreen.SetText("Done!");
						// Run blocks until Shutdown, which the main window's Closed handler calls.
						application.Run();
					}
					finally
					{
						mysqlHandler?.Dispose();
						SplashScreen.CloseWindow();
					}
				}

			}
			finally
			{
				WWSTrace.Exit();
			}
		}

		/// <summary>
		/// Loops until config is loaded and the connection is open (true) or the user gives up
		/// (false). A missing config opens the settings dialog and retries. Any other
		/// SettingsException shows a message and returns false. Every other exception, such as a
		/// failed connection, offers Yes to edit settings and retry, No to retry, or Cancel to
		/// stop.
		/// </summary>
		private static bool InitializeApplication()
		{
			WWSTrace.Enter();
			try
			{
				while (true)
				{
					try
					{
						SplashScreen.SetText("Loading config...");
						WWSTrace.TraceInformation("Trying to load Config");
						// Once LocalApplicationSettings.Current is set, later passes of the loop
						// skip reading the file.
						if (Config == null)
							LoadSettings();
						SplashScreen.SetText("Creating connections...");
						OpenConnection();
						SetDebugSettings();
						WWSTrace.TraceInformation("Loaded and connected");
						return true;
					}
					catch (SettingsException settingsException) when (settingsException.InnerException is FileNotFoundException)
					{
						WWSTrace.TraceInformation("Config does not exists.");
						if (!EditSettings())
							return false;
						SplashScreen.ShowWindow();
					}
					catch (SettingsException settingsException)
					{
						// The inner exception holds the real cause, since LoadSettings wraps every
						// failure.
						WWSTrace.TraceError("SettingsException: " + settingsException.InnerException.ToString());
						MessageBox.Show(CurrentAppEx.FindString("settingsNotLoadedMessage", settingsException.InnerException.Message), CurrentAppEx.FindString("error"));
						return false;
					}
					catch (Exception ex)
					{
						WWSTrace.TraceError("StartupError: " + ex.ToString());

						MetroMessageBox dialog = new MetroMessageBox()
						{
							Title = CurrentAppEx.FindString("error"),
							Content = ex,
							Buttons = MessageBoxButton.YesNoCancel,
							Icon = MessageBoxImage.Error,
							ButtonTextYes = CurrentAppEx.FindString("modifySettings"),
							ButtonTextNo = CurrentAppEx.FindString("retry"),
						};
						dialog.ShowDialog();

						switch (dialog.Result)
						{
							case MessageBoxResult.Yes:
								if (!EditSettings())
									return false;
								// After a successful edit, control falls into the retry path,
								// which shows the splash again and repeats the loop.
								goto case MessageBoxResult.No;
							case MessageBoxResult.No:
								SplashScreen.ShowWindow();
								break;
							// Any result other than Yes or No, for example closing the dialog,
							// ends startup.
							default:
							case MessageBoxResult.Cancel:
								return false;
						}
					}
				}
			}
			finally
			{
				WWSTrace.Exit();
			}
		}

		/// <summary>
		/// Adds every type whose namespace starts with the WindowSettings prefix, taken from the
		/// assembly containing SavedLoginData, to the serializer's extra types. This lets saved
		/// window states hold those objects.
		/// </summary>
		private static void SearchAdditionalXMlSettingTypes()
		{
			foreach (Type type in typeof(SavedLoginData).Assembly.GetTypes())
			{
				if (type.Namespace.StartsWith("de.BrileTia.WELDELIO.WWS.WindowSettings"))
				{
					XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(type);
				}
			}

		}

		private void CreateMainWindow()
		{
			// The Loaded handler hides the splash, and Closed shuts the application down so Run
			// returns.
			MainWindow = new MainWindow();
			MainWindow.Loaded += MainWindowLoadedFireOnce;
			MainWindow.Closed += (s, e) =>
			{
				Shutdown();
			};
			MainWindow.Show();
		}

		/// <summary>
		/// Exports the list behind the window to a semicolon-separated UTF-8 file. The work runs on
		/// the thread pool while the modal progress dialog blocks this window; errors are shown
		/// through the Dispatcher.
		/// </summary>
		private void ListWindowExport_Click(object sender, RoutedEventArgs e)
		{
			MetroWindow window = (MetroWindow)Window.GetWindow((Button)sender);

			// The export button is added only for data contexts implementing this interface, in
			// NewWindow_DataContextChanged.
			IWWSListSelectCommand selectGetter = (IWWSListSelectCommand)window.DataContext;

			_ = (NotifyBase)window.DataContext;

			SaveFileDialog sfd = new SaveFileDialog()
			{
				Filter = FindString("csvFileFilter"),
			};

			if (sfd.ShowDialog() != true)
				return;
			ProgressDialog progress = new ProgressDialog()
			{
				Title = FindString("export"),
				Message = FindString("pleaseWait")
			};
			Task.Run(() =>
			{
				try
				{
					try
					{
						using (FileStream fs = File.Open(sfd.FileName, FileMode.Create))
						using (StreamWriter writer = new StreamWriter(fs, UTF8Encoding.UTF8))
						{
							SelectBuilder sb = selectGetter.GetSelectCommand();
							// With the limit cleared, the export is not cut short by a row limit
							// the window's query may carry.
							sb.Limit = null;
							sb.Fields = Count.All;
							// The same builder is reused: first as a count for the progress
							// maximum, then with all fields for the rows. The count must run
							// before Fields is replaced.
							progress.Max = MySqlHandler.SqlExecuteScalar<long>(sb);
							sb.Fields = Field.All;
							MySqlHandler.SqlExecuteReader(sb, (reader) =>
							{
								int fieldCount = reader.FieldCount;
								List<string> headerLine = new List<string>();
								for (int i = 0; i < fieldCount; i++)
									headerLine.Add(reader.GetName(i).Escape(';'));
								writer.WriteLine(string.Join(";", headerLine));

								while (reader.Read())
								{
									progress.Increment();
									List<string> line = new List<string>();
									for (int i = 0; i < fieldCount; i++)
										line.Add((reader.GetValue(i).ChangeType<string>() ?? string.Empty).Escape(';'));
									writer.WriteLine(string.Join(";", line));
								}
							});
						}
					}
					finally
					{
						// Closing the progress in finally lets ShowDialog return whether the
						// export succeeds or fails.
						progress.Close();
					}
				}
				catch (Exception ex)
				{
					Dispatcher.Invoke(() => MetroMessageBox.Show(FindString("saveErrorMessage", ex.GetMessage()), FindString("error")));
				}
			});
			progress.ShowDialog();
		}

		/// <summary>
		/// Unsubscribes itself so a later Loaded does not repeat the startup steps.
		/// </summary>
		private void MainWindowLoadedFireOnce(object sender, RoutedEventArgs e)
		{
			MainWindow.Loaded -= MainWindowLoadedFireOnce;
			SplashScreen.CloseWindow();
			MainWindow.Activate();
			ValidateSettingsAsync();
			ShowChangeLog();
		}

		/// <summary>
		/// Blurs the window content while the overlay box is visible, and removes the blur when it
		/// hides.
		/// </summary>
		private void MetroWindowOverlayBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Grid overlayBox = sender as Grid;
			MetroWindow window = overlayBox.FindParent<MetroWindow>();
			if (window == null)
				return;
			if (window.Content is UIElement content)
				BlurHelper.SetIsBlured(content, overlayBox.IsVisible);
		}

		/// <summary>
		/// Each change of DataContext to an IWWSListSelectCommand adds an export button to
		/// RightWindowCommands, creating that collection if absent.
		/// </summary>
		private void NewWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			MetroWindow window = sender as MetroWindow;
			if (window == null)
				return;
			if (e.NewValue is IWWSListSelectCommand)
			{
				if (window.RightWindowCommands == null)
					window.RightWindowCommands = new WindowCommands();

				Button button = new Button()
				{
					Content = new PackIconFontAwesome() { Kind = PackIconFontAwesomeKind.DownloadSolid }
				};
				button.SetResourceReference(FrameworkElement.ToolTipProperty, "wwsExport");
				button.Click += ListWindowExport_Click;
				window.RightWindowCommands.Items.Add(button);
			}

		}

		/// <summary>
		/// Runs once per window: sets the overlay blur animation to zero length and watches the
		/// overlay's visibility.
		/// </summary>
		private void NewWindow_LoadedFireOnce(object sender, RoutedEventArgs e)
		{
			MetroWindow window = sender as MetroWindow;
			window.Loaded -= NewWindow_LoadedFireOnce;

			Grid overlayBox = MetroWindowOverlayBoxField.GetValue(window) as Grid;
			BlurHelper.SetAnimationLength(overlayBox, 0);
			overlayBox.IsVisibleChanged += MetroWindowOverlayBox_IsVisibleChanged;
		}

		/// <summary>
		/// Escape closes any window except the main window; Handled stops further handling of the
		/// key.
		/// </summary>
		private void NewWindowEscapePressed_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Escape)
				return;
			if (sender is MainWindow)
				return;

			Window window = sender as Window;
			if (window == null)
				return;
			window.Close();
			e.Handled = true;
		}

		/// <summary>
		/// Compares the full assembly version string with the one stored in config. The version is
		/// recorded only after the viewer opens. A failed save is ignored, so the changelog may
		/// appear again next start.
		/// </summary>
		private void ShowChangeLog()
		{
			string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			if (version == Config.LastChangeLogPresentedAtVersion)
				return;
			//Load Changelog from local installation of the WWS.
			if (!File.Exists(ChangeLogFileLocation))
				return;
			new ChangeLogViewer().Show();
			Config.LastChangeLogPresentedAtVersion = version;
			try
			{
				Config.Save(ConfigFilePath);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Overwrites sb.Fields with a count. A null or zero count adds the localized message
		/// formatted with objs.
		/// </summary>
		private void ValidateCount(List<string> errors, string errorMessageKey, SelectBuilder sb, params object[] objs)
		{
			sb.Fields = Count.All;
			if (0 >= MySqlHandler.SqlExecuteScalar<int?>(sb).GetValueOrDefault())
				errors.Add(FindString(errorMessageKey, objs));
		}

		/// <summary>
		/// A null id means the slot is unused and is skipped. Otherwise, if no DruckFormular row
		/// has that ID, a message naming the form key and the page kind is added.
		/// </summary>
		private void ValidateCountPrintForm(List<string> errors, PrintFormKey key, string fieldTypeKey, long? id)
		{
			if (!id.HasValue)
				return;

			if (0 >= MySqlHandler.SqlExecuteScalar<int?>(new SelectBuilder()
			{
				Fields = Count.All,
				From = TableName.FromMappableObject<DruckFormular>(),
				Where = FieldValueComparer.FromMappableObject<DruckFormular>("ID", Operator.Equal, id, true)
			}).GetValueOrDefault())
				errors.Add(FindString("configErrorDefaultPrintSetting", EnumExtension.GetDescription(key), AppEx.AppFindString(fieldTypeKey)));
		}

		private void ValidatePrintSettings(List<string> errors)
		{
			// Each default print setting has four form slots, and each is checked separately.
			foreach (var def in DefaultPrintSettings.LoadDefaultPrintSettings())
			{
				ValidateCountPrintForm(errors, def.FormKey, "firstPage", def.FirstPageID);
				ValidateCountPrintForm(errors, def.FormKey, "document", def.DocumentID);
				ValidateCountPrintForm(errors, def.FormKey, "lastPage", def.LastPageID);
				ValidateCountPrintForm(errors, def.FormKey, "textBlocks", def.TextBlockPageID);
			}
		}
		/// <summary>
		/// Collects every problem first, then shows them in one box joined by newlines, owned by
		/// the main window on the UI thread. Any exception drops all results, so nothing is shown.
		/// </summary>
		private void ValidateSettings()
		{
			try
			{
				List<string> errors = new List<string>();
				if (!Directory.Exists(Config.Paths.TechnicalDrawingsAbsolute))
					errors.Add(FindString("configErrorPathXForYNotFound", Config.Paths.TechnicalDrawingsAbsolute, AppEx.AppFindString("drawings")));
				if (!Directory.Exists(Config.Paths.IncomingInvoicesAbsolute))
					errors.Add(FindString("configErrorPathXForYNotFound", Config.Paths.IncomingInvoicesAbsolute, AppEx.AppFindString("incomingInvoices")));
				// An unset default adds a not-set message; a set one must match an existing row.
				// The same pattern follows for VAT rate and company.
				if (Config.SoftwareUsage.DefaultUnitType.HasValue)
					ValidateCount(errors, "configErrorDefaultUnitType", new SelectBuilder()
					{
						From = TableName.FromMappableObject<Mengeneinheit>(),
						Where = FieldValueComparer.FromMappableObject<Mengeneinheit>("ID", Operator.Equal, Config.SoftwareUsage.DefaultUnitType, true)
					});
				else
					errors.Add(AppEx.AppFindString("configErrorSettingXForWasNotSet", AppEx.AppFindString("defaultÚnit")));

				if (Config.SoftwareUsage.DefaultVatRate != null)
					ValidateCount(errors, "configErrorDefaultVat", new SelectBuilder()
					{
						From = TableName.FromMappableObject<MwStSatz>(),
						Where = FieldValueComparer.FromMappableObject<MwStSatz>("Kuerzel", Operator.Equal, Config.SoftwareUsage.DefaultVatRate, true)
					});
				else
					errors.Add(AppEx.AppFindString("configErrorSettingXForWasNotSet", AppEx.AppFindString("defaultVatRate")));

				if (Config.SoftwareUsage.StandartFirma.HasValue)
					ValidateCount(errors, "configErrorDefaultCompany", new SelectBuilder()
					{
						From = TableName.FromMappableObject<FirmenInfo>(),
						Where = FieldValueComparer.FromMappableObject<FirmenInfo>("ID", Operator.Equal, Config.SoftwareUsage.StandartFirma, true)
					});
				else
					errors.Add(AppEx.AppFindString("configErrorSettingXForWasNotSet", AppEx.AppFindString("defaultCompany")));
				ValidatePrintSettings(errors);

				if (errors.Count > 0)
					Application.Current.Dispatcher.Invoke(() =>
					{
						return MetroMessageBox.Show(string.Join(Environment.NewLine, errors), AppEx.AppFindString("error"), MessageBoxButton.OK, owner: this.MainWindow);
					});
			}
			catch (Exception)
			{
			}


		}
	}
}
