/*
 * Wraps one assembly for an about dialog: its name, its product attribute, a list of displayable
 * attribute values built on first use, and a license text resolved on first use. Infos reads the
 * assembly's custom attributes once and turns the known ones into name/value entries through
 * TryAddInfo, which takes each display name from string resources. License looks up the product
 * name, then the simple assembly name, in a static table of license downloaders. Instances compare
 * by simple assembly name, which is how the library list in AboutDialog gets its order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro.Dialogs
{
	public sealed class AboutAssembly : NotifyBase, IAboutAssembly
	{
		public AboutAssembly(Assembly assembly)
		{
			Assembly = assembly;
			AssemblyName = assembly.GetName();

			//may be null or no custom attribute at all
			assembly.TryGetAttribute<AssemblyProductAttribute>(out var productAttribute);
			AssemblyProductAttribute = productAttribute;

		}

		/// <summary>
		/// Built on first read and shared by all instances; each string value becomes an
		/// AboutAssemblyLicenseFromURI through its implicit conversion, and each key is a product
		/// name or a simple assembly name.
		/// </summary>
		private static Dictionary<string, AboutAssemblyLicenseFromURI> _LicenseURILookup;
		public static Dictionary<String, AboutAssemblyLicenseFromURI> LicenseUriLookup
		{
			get
			{
				if (_LicenseURILookup == null)
				{
					_LicenseURILookup = new Dictionary<string, AboutAssemblyLicenseFromURI>
					{
						{ "ControlzEx",                           "https://raw.githubusercontent.com/ControlzEx/ControlzEx/main/LICENSE" },
						{ "MahApps.Metro",                        "https://raw.githubusercontent.com/MahApps/MahApps.Metro/main/LICENSE" },
						{ "MahApps.Metro.IconPacks",              "https://raw.githubusercontent.com/MahApps/MahApps.Metro.IconPacks/main/LICENSE" },
						{ "Microsoft.Xaml.Behaviors",             "https://raw.githubusercontent.com/microsoft/XamlBehaviors/master/LICENSE" },
						{ "Json.NET",                             "https://raw.githubusercontent.com/JamesNK/Newtonsoft.Json/master/LICENSE.md" },
					};
				}
				return _LicenseURILookup;
			}
		}

		private ObservableCollection<IAboutAssemblyInfo> _Infos;
		private AsyncLazyBase<String> _License;


		public Assembly Assembly { get; }

		public AssemblyName AssemblyName { get; }

		public AssemblyProductAttribute AssemblyProductAttribute { get; }
		public ObservableCollection<IAboutAssemblyInfo> Infos
		{
			get
			{

				// Built once on first read. A list assigned through the setter replaces it and is
				// not rebuilt, while assigning null makes the next read rebuild it from the
				// attributes.
				if (_Infos == null)
				{
					_Infos = new ObservableCollection<IAboutAssemblyInfo>();
					foreach (Attribute item in Assembly.GetCustomAttributes())
					{

						// Attributes that already implement IAboutAssemblyInfo are listed as they
						// are, and AssemblyMetadataAttribute becomes a key/value entry. Each later
						// branch tries one known attribute type, and the chain stops at the first
						// TryAddInfo that returns true, so the empty bodies only end the chain.
						// Unknown attributes, and known ones with blank values, add nothing.
						if (item is IAboutAssemblyInfo info)
						{
							_Infos.Add(info);
						}
						else if (item is AssemblyMetadataAttribute mAttribute)
						{
							_Infos.Add(new AboutAssemblyInfoFromAssemblyMetadataAttribute(mAttribute));
						}
						else if (TryAddInfo(_Infos, item, "company", (AssemblyCompanyAttribute i) => i.Company))
						{ }
						else if (TryAddInfo(_Infos, item, "configuration", (AssemblyConfigurationAttribute i) => i.Configuration))
						{ }
						else if (TryAddInfo(_Infos, item, "culture", (AssemblyCultureAttribute i) => i.Culture))
						{ }
						else if (TryAddInfo(_Infos, item, "alias", (AssemblyDefaultAliasAttribute i) => i.DefaultAlias))
						{ }
						else if (TryAddInfo(_Infos, item, "description", (AssemblyDescriptionAttribute i) => i.Description))
						{ }
						else if (TryAddInfo(_Infos, item, "version", (AssemblyFileVersionAttribute i) => i.Version))
						{ }
						else if (TryAddInfo(_Infos, item, "informalVersion", (AssemblyInformationalVersionAttribute i) => i.InformationalVersion))
						{ }
						else if (TryAddInfo(_Infos, item, "product", (AssemblyProductAttribute i) => i.Product))
						{ }
						else if (TryAddInfo(_Infos, item, "title", (AssemblyTitleAttribute i) => i.Title))
						{ }
						else if (TryAddInfo(_Infos, item, "trademark", (AssemblyTrademarkAttribute i) => i.Trademark))
						{ }
					}
				}
				return _Infos;
			}
			set
			{
				_Infos = value;
				RaisePropertyChanged(nameof(Infos));
			}
		}

		/// <summary>
		/// Load the license text from the uri in the <see cref="LicenseUriLookup"/> - dictionary. 
		/// <para>It first tries to resolve the license via the <see cref="AssemblyProductAttribute.Product"/> and then via <see cref="AssemblyName.Name"/>.</para>
		/// </summary>
		public AsyncLazyBase<String> License
		{
			get 
			{
				// A failed lookup leaves _License null, so the lookup runs again on every read and
				// the property returns null for assemblies missing from the table.
				if (_License == null && TryLookupLicense(out var license))
				{
					_License = license;
				}
				return _License;
			}
			set
			{
				_License = value;
				RaisePropertyChanged(nameof(License));
			}
		}

		public String Product => AssemblyProductAttribute?.Product ?? AssemblyName.Name;

		IEnumerable<IAboutAssemblyInfo> IAboutAssembly.Infos => this.Infos;

		/// <summary>
		/// Orders by simple assembly name using String.CompareTo; a null other returns -1, which
		/// places this instance before null.
		/// </summary>
		public Int32 CompareTo(IAboutAssembly other)
		{
			if (other == null)
			{
				return -1;
			}

			return AssemblyName.Name.CompareTo(other.AssemblyName.Name);
		}

		Int32 IComparable.CompareTo(Object obj)
		{
			// Any object that is not an AboutAssembly becomes null here and therefore compares as
			// -1.
			return this.CompareTo(obj as AboutAssembly);
		}

		private static Boolean TryAddInfo<T>(ObservableCollection<IAboutAssemblyInfo> list, Attribute item, String nameResourceKey, Func<T, Object> getValue) where T : Attribute
		{
			// Returns false for any other attribute type so that the caller's else-if chain goes
			// on to the next type.
			if (!(item is T value) )
			{
				return false;
			}

			var assemblyvalue = getValue(value);
			// Null values and whitespace-only strings are skipped; for example, an empty
			// AssemblyDescription yields no entry, and the attribute then matches no later branch
			// and is dropped.
			if (assemblyvalue == null || assemblyvalue is String valueString && String.IsNullOrWhiteSpace(valueString))
			{
				return false;
			}

			// The display name comes from the resource key, and the value lambda calls getValue
			// again on each read instead of keeping assemblyvalue.
			var info = AboutAssemblyInfoFromAttribute<T>.CreateWithNameFromResourceKey(value, nameResourceKey, (a) => getValue(value));
			list.Add(info);
			return true;
		}

		private Boolean TryLookupLicense(out AboutAssemblyLicenseFromURI result)
		{
			// The product name wins: an assembly whose product is in the table uses that entry
			// even if its simple name maps to a different one.
			if (AssemblyProductAttribute != null &&
				LicenseUriLookup.TryGetValue(AssemblyProductAttribute.Product, out result))
			{
				return true;
			}
			return LicenseUriLookup.TryGetValue(AssemblyName.Name, out result);
		}



	}
}
