using System;
using System.Printing;
using System.Xml.Serialization;

namespace de.BrileTia.Printing.Controls {
	/// <summary>Provides settings form print preview - usable to store print preview settings in config files.</summary>
	[Serializable]
	public class PrintPreviewSettings {
		[XmlAttribute]
		public int CopyCount { get; set; }
		/// <summary>
		/// Plain attributes for the counts and name; the nullable enums below become elements, and
		/// null means no value was chosen.
		/// </summary>
		[XmlAttribute]
		public string SelectedPrinterName { get; set; }
		public PageMediaSizeName? PageMediaSizeName { get; set; }
		public PageOrientation? Orientation { get; set; }
	}
}
