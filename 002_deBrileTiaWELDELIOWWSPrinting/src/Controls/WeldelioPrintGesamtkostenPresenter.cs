/*
 * Provides a control for the totals block of a printed document: net value, gross value, the tax
 * breakdown and price visibility. It holds only dependency properties and no logic, so the style
 * keyed by this type does all the displaying. The price switch is shared with the position
 * presenter through AddOwner, so one property identity controls prices in both places.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.Controls
{
    /// <summary>
    ///     Interner Präsenter für Gesamtkosten
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WeldelioPrintGesamtkostenPresenter : Control
    {
        #region Constructors

        /// <summary>
        /// Points the default style lookup at this type so that its own style applies rather than
        /// Control's.
        /// </summary>
        static WeldelioPrintGesamtkostenPresenter() =>
            DefaultStyleKeyProperty.OverrideMetadata( typeof( WeldelioPrintGesamtkostenPresenter ),
                                                      new FrameworkPropertyMetadata( typeof( WeldelioPrintGesamtkostenPresenter ) ) );

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to false. The parent-measure and parent-arrange flags make the containing panel
        /// lay out again when the value changes, because collapsing alters the space the totals
        /// take there.
        /// </summary>
        public static readonly DependencyProperty CollapseIfPriceIsHiddenProperty = DependencyProperty.Register(
            nameof( CollapseIfPriceIsHidden ), typeof( bool ), typeof( WeldelioPrintGesamtkostenPresenter ),
            new FrameworkPropertyMetadata( default( bool ), FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure ) );

        /// <summary>
        ///     Ob das Kontrollelemnt zusammengeklappt oder sichtbar  / unsichtbar sein soll
        /// </summary>
        [Category( "BrileTia WELDELIO - Kalkulation" )]
        public bool CollapseIfPriceIsHidden
        {
            get => (bool)GetValue( CollapseIfPriceIsHiddenProperty );
            set => SetValue( CollapseIfPriceIsHiddenProperty, value );
        }

        /// <summary>
        /// Registered with RegisterAttached, so the property could be set on other elements too,
        /// but this class exposes it only through the instance wrapper below. No metadata is
        /// passed, so an unset value reads null.
        /// </summary>
        public static readonly DependencyProperty GrossValueProperty = DependencyProperty.RegisterAttached(
            nameof( GrossValue ), typeof( Money? ), typeof( WeldelioPrintGesamtkostenPresenter ));

        /// <summary>
        ///     Brutto Wert
        /// </summary>
        [Category( "BrileTia WELDELIO - Kalkulation" )]
        public Money? GrossValue
        {
            get => (Money?)GetValue( GrossValueProperty );
            set => SetValue( GrossValueProperty, value );
        }

        /// <summary>
        /// Same attached registration without metadata; the tax lines read null until a sequence is
        /// set.
        /// </summary>
        public static readonly DependencyProperty MwStsProperty = DependencyProperty.RegisterAttached(
            nameof( MwSts ), typeof( IEnumerable<GesamtkostenMwSt> ), typeof( WeldelioPrintGesamtkostenPresenter ));


        /// <summary>
        ///     Mehrwertsteuer
        /// </summary>
        [Category( "BrileTia WELDELIO - Kalkulation" )]
        public IEnumerable<GesamtkostenMwSt> MwSts
        {
            get => (IEnumerable<GesamtkostenMwSt>)GetValue( MwStsProperty );
            set => SetValue( MwStsProperty, value );
        }

        /// <summary>
        /// Same attached registration as the gross value; unset it reads null.
        /// </summary>
        public static readonly DependencyProperty NetValueProperty = DependencyProperty.RegisterAttached(
            nameof( NetValue ), typeof( Money? ), typeof( WeldelioPrintGesamtkostenPresenter ));

        /// <summary>
        /// Joins the position presenter's ShowPrice property instead of registering a new one, with
        /// a default of true for this type. A setter or binding on that shared identity therefore
        /// applies here as well. The initializer reads WeldelioPrintPositionPresenter's static
        /// field, which runs that class's static initialization first.
        /// </summary>
        public static readonly DependencyProperty ShowPriceProperty = WeldelioPrintPositionPresenter.ShowPriceProperty
                                                                                                 .AddOwner( typeof( WeldelioPrintGesamtkostenPresenter ),
                                                                                                            new PropertyMetadata( true ) );


        /// <summary>
        ///     Netto Wert
        /// </summary>
        [Category( "BrileTia WELDELIO - Kalkulation" )]
        public Money? NetValue
        {
            get => (Money?)GetValue( NetValueProperty );
            set => SetValue( NetValueProperty, value );
        }

        /// <summary>
        ///     Ob die Preiswerte angezeigt werden sollen oder nicht
        /// </summary>
        [Category( "BrileTia WELDELIO - Kalkulation" )]
        public bool ShowPrice
        {
            get => (bool)GetValue( ShowPriceProperty );
            set => SetValue( ShowPriceProperty, value );
        }
        #endregion
    }
}
