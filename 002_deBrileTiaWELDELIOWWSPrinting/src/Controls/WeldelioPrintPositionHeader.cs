/*
 * Supplies the header row control for printed position lists. Its only state is whether the price
 * columns are shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Printing.Controls
{
    /// <summary>
    ///     Interne Kopfzelle des Positionpresenters
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WeldelioPrintPositionHeader : Control
    {
        #region Constructors

        /// <summary>
        /// Directs the default style lookup to this type's own style.
        /// </summary>
        static WeldelioPrintPositionHeader() =>
            DefaultStyleKeyProperty
                .OverrideMetadata( typeof( WeldelioPrintPositionHeader ),
                                   new FrameworkPropertyMetadata( typeof( WeldelioPrintPositionHeader ) ) );


        #endregion

        #region  Public Properties
        /// <summary>
        /// Shares the position presenter's ShowPriceColumns identity through AddOwner, with a
        /// default of true here. One property can therefore hide the price columns in the header
        /// and the rows together; until it is set, the columns show.
        /// </summary>
        public static readonly DependencyProperty ShowPriceColumnsProperty = WeldelioPrintPositionPresenter.ShowPriceColumnsProperty
                                                                                                        .AddOwner( typeof( WeldelioPrintPositionHeader ),
                                                                                                                   new PropertyMetadata( true ) );

        /// <summary>
        ///     Ob im Druck die Spalten mit Preis angezeigt werden sollen
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public bool ShowPriceColumns
        {
            get => (bool)GetValue( ShowPriceColumnsProperty );
            set => SetValue( ShowPriceColumnsProperty, value );
        }


        #endregion
    }
}
