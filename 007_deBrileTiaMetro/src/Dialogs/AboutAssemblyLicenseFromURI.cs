/*
 * Downloads a license text from a URI as the lazily loaded string value.
 */
using System;
using System.Net;
using System.Security.Policy;
using de.BrileTia.Core;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
	public sealed class AboutAssemblyLicenseFromURI : AsyncLazyBase<String>
	{
		/// <summary>
		/// Runs once before the type is first used and changes the process-wide ServicePointManager
		/// setting: unless it is SystemDefault, Ssl3, Tls and Tls11 are removed and Tls12 is added,
		/// so Tls|Tls11 becomes Tls12.
		/// </summary>
		static AboutAssemblyLicenseFromURI()
		{
			var protocols = ServicePointManager.SecurityProtocol;
			if (protocols != SecurityProtocolType.SystemDefault)
			{
				ServicePointManager.SecurityProtocol = (protocols & ~(SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11)) | SecurityProtocolType.Tls12;
			}
		}

		public AboutAssemblyLicenseFromURI(Uri uri)
		{
			Uri = uri;
		}

		public Uri Uri { get; }

		/// <summary>
		/// Lets string literals fill the LicenseUriLookup table; new Uri throws on a malformed
		/// string.
		/// </summary>
		public static implicit operator AboutAssemblyLicenseFromURI(String uri)
		{
			return new AboutAssemblyLicenseFromURI(new Uri(uri));
		}
		public static implicit operator AboutAssemblyLicenseFromURI(Uri uri)
		{
			return new AboutAssemblyLicenseFromURI(uri);
		}

		protected override String Load()
		{
			try
			{
				using (WebClient w = new WebClient())
				{				
					return w.DownloadString(Uri);
				}
			}
			catch (Exception ex)
			{
				// A failed download returns the text that ToDetailedString builds from the
				// exception, so the caller receives a string to display rather than an exception.
				return ex.ToDetailedString();
			}
		}
	}
}
