/*
 * Holds the data for an about window: the main assembly, which defaults to the entry assembly; a
 * project name that falls back to that assembly's simple name; and a sorted list of libraries
 * loaded on demand. Libraries are found by following references outward from the main assembly and
 * keeping only those loaded from its directory. GetDialogInstance creates the window that displays
 * this object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using de.BrileTia.UI;
using Core = de.BrileTia.Core.UI;

namespace de.BrileTia.Metro.Dialogs
{
	public class AboutDialog : MetroDialogBase
	{
		public AboutDialog() : this(Assembly.GetEntryAssembly()) { }
		public AboutDialog(Assembly mainAssembly)
		{
			MainAssembly = new AboutAssembly(mainAssembly);

		}

		private AsyncLazy<IEnumerable<Core.UI.IAboutAssembly>> _Libraries;

		/// <summary>
		/// Lazy loads all referenced assemblys.
		/// <para>This may take a couple of seconds</para>
		/// </summary>
		public AsyncLazyBase<IEnumerable<Core.UI.IAboutAssembly>> Libraries
		{
			get
			{
				if (_Libraries == null)
				{
					// Breadth-first walk: each assembly's references are queued once, tracked by
					// full name, but only assemblies located under rootDir are expanded. A
					// reference to a framework assembly stored elsewhere is therefore dropped
					// along with everything it references.
					_Libraries = new AsyncLazy<IEnumerable<Core.UI.IAboutAssembly>>(() =>
					{
						String rootDir = Path.GetDirectoryName(MainAssembly.Assembly.Location);

						List<AboutAssembly> aboutAssemblies = new List<AboutAssembly>();

						//all loaded or referenced
						var usedAssemblys = new HashSet<string>();
						var allAssemblies = new Queue<System.Reflection.AssemblyName>();
						allAssemblies.Enqueue(MainAssembly.Assembly.GetName());

						while (allAssemblies.Count > 0)
						{
							var assemblyName = allAssemblies.Dequeue();
                            // An assembly that fails to load, or throws while being inspected, is
                            // left out without stopping the walk.
                            try
                            {
								var assembly = Assembly.Load(assemblyName);
								if (assembly.IsDynamic)
								{
									// Dynamic assemblies are skipped before their Location is
									// read.
									continue;
								}
								if (!assembly.Location.StartsWith(rootDir, StringComparison.InvariantCultureIgnoreCase))
								{
									continue;
								}

								foreach (var item in assembly.GetReferencedAssemblies())
								{
									if (usedAssemblys.Add(item.FullName))
									{
										allAssemblies.Enqueue(item);
									}
								}

								// The main assembly is never listed, even when a back reference
								// queues it again.
								if (assembly != MainAssembly.Assembly)
								{
									aboutAssemblies.Add(new AboutAssembly(assembly));
								}
							}
                            catch (Exception)
                            {
                            }

						}

						aboutAssemblies.Sort();

						return aboutAssemblies;
					});
				}
				return _Libraries;
			}
		}
		public AboutAssembly MainAssembly { get; }

		private String _ProjectName;


		public String ProjectName
		{
			get
			{
				if (_ProjectName == null)
				{
					// Without an explicit name, this fallback is computed again on every read;
					// setting null restores it.
					return MainAssembly.Assembly.GetName().Name;
				}
				return _ProjectName;
			}
			set
			{
				_ProjectName = value;
				this.RaisePropertyChanged(nameof(this.ProjectName));
			}
		}

		protected override Boolean AllowShow => true;

		protected override Boolean AllowShowDialog => true;

		protected sealed override MahApps.Metro.Controls.MetroWindow GetDialogInstance()
		{
			return new AboutDialogWindow(this);
		}

	}
}
