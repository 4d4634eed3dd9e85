/*
 * Registers an attached bool HideIfEmpty property with a default of false, with the static Get and
 * Set methods reading and writing it on any DependencyObject. Its metadata makes the value
 * inherited down the element tree, and any change triggers a new measure and arrange of both the
 * element and its parent.
 */
using System.ComponentModel;
using System.Windows;

namespace de.BrileTia.Printing.Controls {
	public static class PrintControls {
		/// <summary>
		/// Combines the same five layout and inheritance flags that the HideIfEmptyProperty
		/// registration below passes inline.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public const FrameworkPropertyMetadataOptions HideIfEmptyFrameworkPropertyMetadataOptions = FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.Inherits;
		public static readonly DependencyProperty HideIfEmptyProperty = DependencyProperty.RegisterAttached( "HideIfEmpty", typeof( bool ), typeof( PrintControls ), new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure ) );
		/// <summary>
		/// Lets designers offer the property on all descendants of an element, not only on its
		/// direct children.
		/// </summary>
		[Category( "BrileTia Printing" )]
		[AttachedPropertyBrowsableForChildren( IncludeDescendants = true )]
		public static bool GetHideIfEmpty( DependencyObject dependencyObject ) {
			return ( bool ) dependencyObject.GetValue( HideIfEmptyProperty );
		}
		public static void SetHideIfEmpty( DependencyObject dependencyObject, bool value ) {
			dependencyObject.SetValue( HideIfEmptyProperty, value );
		}
	}
}
