/*
 * A TextBlock that has its own default style key, so a theme style keyed on this type applies to
 * it. It joins HideIfEmpty as an additional owner with a default of true instead of false.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Printing.Controls {
	public class PrintTextBlock : TextBlock {
		static PrintTextBlock() {
			DefaultStyleKeyProperty.OverrideMetadata( typeof( PrintTextBlock ), new FrameworkPropertyMetadata( typeof( PrintTextBlock ) ) );
		}
		/// <summary>
		/// AddOwner keeps the same property identity, so PrintControls.SetHideIfEmpty and this CLR
		/// property read and write one value. The default of true applies only where no ancestor
		/// has set the inherited value.
		/// </summary>
		public static readonly DependencyProperty HideIfEmptyProperty = PrintControls.HideIfEmptyProperty.AddOwner( typeof( PrintTextBlock ), new FrameworkPropertyMetadata( true, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure ) );
		public bool HideIfEmpty {
			get { return (bool)GetValue( HideIfEmptyProperty ); }
			set { SetValue( HideIfEmptyProperty, value ); }
		}
	}
}
