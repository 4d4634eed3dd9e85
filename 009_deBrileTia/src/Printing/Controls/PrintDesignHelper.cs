/*
 * Lets a designer choose a paper size and orientation for a XAMLPage through two attached
 * properties, which default to ISO A4 and portrait, and then resizes the page to match. Both
 * properties share one change callback that does nothing outside design mode. The callback reads
 * both current values, looks up the page rectangle through PrintHelper.TryGetPageMediaSize and
 * swaps its values for landscape. It then copies both settings to PrintUIHelper's attached
 * properties and writes the result to the page's Width and Height.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using de.BrileTia.Printing.Controls;
using de.BrileTia.UI;

namespace de.BrileTia.Printing.Controls {
	/// <summary>Provides Design time support for print controls in the WYSIWYG Designer-</summary>
	public static class PrintDesignHelper {
		/// <summary>
		/// Groups the getters below under one heading in the designer's property grid.
		/// </summary>
		public const string CategoryName = "LS Printing Designer";

		/// <summary>Identifies the attached <see cref="MediaSize"/> dependency property.</summary>
		public static readonly DependencyProperty MediaSizeProperty = DependencyProperty.RegisterAttached( "MediaSize", typeof( PageMediaSizeName ), typeof( PrintDesignHelper ), new FrameworkPropertyMetadata( PageMediaSizeName.ISOA4, FrameworkPropertyMetadataOptions.NotDataBindable, PropertyChanged ) );
		/// <summary>Identifies the attached Orientation dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached("Orientation", typeof( PageOrientation ), typeof( PrintDesignHelper ), new FrameworkPropertyMetadata( PageOrientation.Portrait, FrameworkPropertyMetadataOptions.NotDataBindable, PropertyChanged ) );

		[Category( CategoryName )]
		[AttachedPropertyBrowsableForType( typeof( XAMLPage ) )]
		public static PageMediaSizeName GetMediaSize( XAMLPage obj ) {
			return ( PageMediaSizeName ) obj.GetValue( MediaSizeProperty );
		}

		[Category( CategoryName )]
		[AttachedPropertyBrowsableForType( typeof( XAMLPage ) )]
		public static PageOrientation GetOrientation( XAMLPage obj ) {
			return ( PageOrientation ) obj.GetValue( OrientationProperty );
		}

		public static void SetMediaSize( XAMLPage obj, PageMediaSizeName value ) {
			obj.SetValue( MediaSizeProperty, value );
		}

		public static void SetOrientation( XAMLPage obj, PageOrientation value ) {
			obj.SetValue( OrientationProperty, value );
		}

		/// <summary>
		/// Handles changes to either property, and reads both values back, so changing only one
		/// still recomputes the size using the current value of the other.
		/// </summary>
		private static void PropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// only handle in design mode
			if(!( d.IsInDesignMode())) return;

			// check for proper element
			if( !( d is XAMLPage dep ) ) {
				// In design mode, attaching either property to anything but a XAMLPage fails here
				// rather than being ignored.
				throw new InvalidOperationException( "Object is not of Type " + typeof( XAMLPage ).FullName );
			}

			// get enums
			PageMediaSizeName mediaSize = GetMediaSize( dep );
			PageOrientation orientation = GetOrientation( dep );

			// get values
			if( !PrintHelper.TryGetPageMediaSize( mediaSize, out PageRect rect ) ) return;

			// adjust for orientation
			if( orientation == PageOrientation.Landscape || orientation == PageOrientation.ReverseLandscape ) {
				// Both landscape variants use the swapped rectangle, while both portrait variants
				// keep it unchanged.
				rect = rect.SwapValues();
			} else if( orientation != PageOrientation.Portrait && orientation != PageOrientation.ReversePortrait ) {
				// Any other value, such as PageOrientation.Unknown, ends here with an exception.
				throw new InvalidOperationException( "Unsupported Orientation!" );
			}

			// set attached properties for backup as well
			PrintUIHelper.SetPageMediaSize( dep, mediaSize );
			// Reached only after the size lookup succeeded, so an unknown media size leaves these
			// backup values and the page size untouched.
			PrintUIHelper.SetPageOrientation( dep, orientation );

			// set size
			dep.Width = rect.Width;
			dep.Height = rect.Height;
		}
	}
}
