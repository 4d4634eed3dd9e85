using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Printing.Controls {
	/// <summary>Represents an item inside a print items control</summary>
	public class PrintItemsControlItem : ContentControl  {
		/// <summary>
		/// Looks up a default style keyed by this type instead of the ContentControl style.
		/// </summary>
		static PrintItemsControlItem() {
			DefaultStyleKeyProperty.OverrideMetadata( typeof( PrintItemsControlItem ),
				new FrameworkPropertyMetadata( typeof( PrintItemsControlItem ) ) );
		}
	}
}
