/*
 * Carries everything one printed line item needs: article texts and identifiers, quantity and
 * packaging, delivery dates, unit, total and surcharge prices, and the position's place in its
 * structure. Every value is a dependency property with a thin CLR wrapper, and the style keyed by
 * this type supplies the layout. ShowPrice and ShowPriceColumns are owned here and borrowed by the
 * totals presenter and the header through AddOwner. The position-related properties are borrowed
 * from PositionDisplay, so they share identity with that control. Most registrations sit at the
 * end of the class, after the wrappers that use them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;

namespace de.BrileTia.WELDELIO.WWS.Printing.Controls
{
    /// <summary>
    /// Positionspräsenter
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WeldelioPrintPositionPresenter : ContentControl
    {
        #region Constructors

        /// <summary>
        /// Replaces the inherited ContentControl style key with this type so the print-specific
        /// style and template are picked up.
        /// </summary>
        static WeldelioPrintPositionPresenter() =>
            DefaultStyleKeyProperty
                .OverrideMetadata( typeof( WeldelioPrintPositionPresenter ),
                                   new FrameworkPropertyMetadata( typeof( WeldelioPrintPositionPresenter ) ) );


        #endregion

        #region Properties

        //DependencyProperty
        /// <summary>
        ///     Bezeichnung des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO - Artikel")]
        public string ArtikelBezeichnung
        {
            // WPF bindings and XAML setters call SetValue on the registered property directly and
            // skip this wrapper. Logic added to a getter or setter here would therefore not run
            // for them, and the same holds for every wrapper in this class.
            get => (string)GetValue(ArtikelBezeichnungProperty);
            set => SetValue(ArtikelBezeichnungProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Teilekennzeichnung des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO - Artikel")]
        public string ArtikelTeilekennzeichnung
        {
            get => (string)GetValue(ArtikelTeilekennzeichnungProperty);
            set => SetValue(ArtikelTeilekennzeichnungProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Versorgungsnummer des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO - Artikel")]
        public string ArtikelVersorgungsnummer
        {
            get => (string)GetValue(ArtikelVersorgungsnummerProperty);
            set => SetValue(ArtikelVersorgungsnummerProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Ist-Liefertermin als Datum
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public DateTime? DateOfDelivery
        {
            // Null when no actual delivery date is set, since the registration gives no other
            // default.
            get => (DateTime?)GetValue(DateOfDeliveryProperty);
            set => SetValue(DateOfDeliveryProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     EAN des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO - Artikel")]
        public string Ean
        {
            get => (string)GetValue(EanProperty);
            set => SetValue(EanProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Gewünschter Liefertermin als Datum
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public DateTime? ExcpectedDateOfDelivery
        {
            // Held separately from DateOfDelivery; both default to null and neither is derived
            // from the other here.
            get => (DateTime?)GetValue(ExcpectedDateOfDeliveryProperty);
            set => SetValue(ExcpectedDateOfDeliveryProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Die Funktion "Fremdposition"
        /// </summary>
        [Category("BrileTia WELDELIO - Position")]
        public string ForeignPosition
        {
            // The stored type is fixed by PositionDisplay's registration, which this class
            // borrows. The getter's cast assumes the value is a string.
            get => (string)GetValue(ForeignPositionProperty);
            set => SetValue(ForeignPositionProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Ebene der Güteprüfung
        /// </summary>
        [Category("BrileTia WELDELIO - Artikel")]
        public string Guetepruefung
        {
            get => (string)GetValue(GuetepruefungProperty);
            set => SetValue(GuetepruefungProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Normaler Liefertermin als Tag, wie er auch heute bestehen würde
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public string LieferzeitTag
        {
            // A plain string, not a date, so this class does no formatting or conversion on it.
            get => (string)GetValue(LieferzeitTagProperty);
            set => SetValue(LieferzeitTagProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Anzahl Artikel (als ganze Zahl für die Druckausgabe)
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public int? Menge
        {
            // Nullable, so a missing quantity reads null instead of 0 and can be told apart from
            // an explicit zero.
            get => (int?)GetValue(MengeProperty);
            set => SetValue(MengeProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Mengeneinheit des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public string MengeneinheitBezeichnung
        {
            // Only a label; no code here ties it to Menge or PartsPerPackage.
            get => (string)GetValue(MengeneinheitBezeichnungProperty);
            set => SetValue(MengeneinheitBezeichnungProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Elternposition in der Struktur, bzw. parent position
        /// </summary>
        [Category("BrileTia WELDELIO - Position")]
        public PositionBase ParentPosition
        {
            // Reads the ParentPosition property borrowed from PositionDisplay. A value set through
            // either owner's field is the same entry on this element.
            get => (PositionBase)GetValue(ParentPositionProperty);
            set => SetValue(ParentPositionProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Anzahl an Artikeln in einer Verpackungseinheit.
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public int PartsPerPackage
        {
            // Not nullable and registered with a default of 1, so an unset package size reads 1
            // rather than 0. For example, a position with no package data reports 1 part per
            // package.
            get => (int)GetValue(PartsPerPackageProperty);
            set => SetValue(PartsPerPackageProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Position
        /// </summary>
        [Category("BrileTia WELDELIO - Position")]
        public int Position
        {
            // Unboxes the borrowed PositionDisplay value as int. The empty metadata given when the
            // owner is added sets no default of its own.
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Preis je Einheit (pro vorgegebener Mengeneinheit)
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public Money? PricePerUnit
        {
            // Null when unset, which is a different state from a zero amount; the same applies to
            // PriceTotal.
            get => (Money?)GetValue(PricePerUnitProperty);
            set => SetValue(PricePerUnitProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Gesamtpreis der Position
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public Money? PriceTotal
        {
            get => (Money?)GetValue(PriceTotalProperty);
            set => SetValue(PriceTotalProperty, value);
        }


        /// <summary>
        /// Owned here with a default of true. The totals presenter adds itself as an owner of this
        /// same property, so both controls read one identity.
        /// </summary>
        public static readonly DependencyProperty ShowPriceProperty = DependencyProperty.Register(
            nameof( ShowPrice ), typeof( bool ), typeof( WeldelioPrintPositionPresenter ),
            new PropertyMetadata( true ) );

        /// <summary>
        /// Owned here with a default of true. The position header adds itself as an owner, so the
        /// header and the rows use the same property for price columns.
        /// </summary>
        public static readonly DependencyProperty ShowPriceColumnsProperty = DependencyProperty.Register(
            nameof( ShowPriceColumns ), typeof( bool ), typeof( WeldelioPrintPositionPresenter ),
            new PropertyMetadata( true ) );

        //DependencyProperty
        /// <summary>
        ///     Ob die Preiswerte angezeigt werden sollen oder nicht
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public bool ShowPrice
        {
            // Separate from ShowPriceColumns: this switch covers the price values and the other
            // covers the price columns. Each defaults to true on its own.
            get => (bool)GetValue(ShowPriceProperty);
            set => SetValue(ShowPriceProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Ob die Preisspallten angezeigt werden sollen oder nicht
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public bool ShowPriceColumns
        {
            get => (bool)GetValue(ShowPriceColumnsProperty);
            set => SetValue(ShowPriceColumnsProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Verpackungsstufe des Artikels
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public string Verpackungsstufe
        {
            get => (string)GetValue(VerpackungsstufeProperty);
            set => SetValue(VerpackungsstufeProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Text für erste Zusatzkosten
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public string Zusatzkosten1Text
        {
            // Each surcharge is a text and a value registered independently, so either can be set
            // without the other. All four default to null.
            get => (string)GetValue(Zusatzkosten1TextProperty);
            set => SetValue(Zusatzkosten1TextProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Wert für erste Zusatzkosten
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public Money? Zusatzkosten1Value
        {
            get => (Money?)GetValue(Zusatzkosten1ValueProperty);
            set => SetValue(Zusatzkosten1ValueProperty, value);
        }

        //DependencyProperty
        // ReSharper disable once InconsistentNaming
        /// <summary>
        ///     Text für zweite Zusatzkosten
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public string Zusatzkosten2Text
        {
            get => (string)GetValue(Zusatzkosten2TextProperty);
            set => SetValue(Zusatzkosten2TextProperty, value);
        }

        //DependencyProperty
        /// <summary>
        ///     Wert für zweite Zusatzkosten
        /// </summary>
        [Category("BrileTia WELDELIO - Kalkulation")]
        public Money? Zusatzkosten2Value
        {
            get => (Money?)GetValue(Zusatzkosten2ValueProperty);
            set => SetValue(Zusatzkosten2ValueProperty, value);
        }

        /// <summary>
        /// Ob es sich um einen fremden <see cref="PositionBase"/> handelt
        /// </summary>
        public static readonly DependencyProperty ForeignPositionProperty
            = PositionDisplay.ForeignPositionProperty.AddOwner(
                                                               typeof( WeldelioPrintPositionPresenter ),
                                                               new PropertyMetadata() );

        /// <summary>
        /// Dependency Property f. <see cref="ParentPosition"/>
        /// </summary>
        public static readonly DependencyProperty ParentPositionProperty
            = PositionDisplay.ParentPositionProperty.AddOwner(
                                                              typeof( WeldelioPrintPositionPresenter ),
                                                              new PropertyMetadata() );

        /// <summary>
        /// Dependency Property f. <see cref="Position"/>
        /// </summary>
        public static readonly DependencyProperty PositionProperty
            = PositionDisplay.PositionProperty.AddOwner(
                                                        typeof( WeldelioPrintPositionPresenter ),
                                                        new PropertyMetadata() );


        /// <summary>
        /// Registered with a string literal rather than nameof, like the registrations that follow.
        /// The string must match the wrapper's name, so a rename has to update the literal, the
        /// wrapper and this field together. No metadata is passed, so the default is null.
        /// </summary>
        public static readonly DependencyProperty ArtikelBezeichnungProperty = DependencyProperty.Register("ArtikelBezeichnung", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty ArtikelTeilekennzeichnungProperty = DependencyProperty.Register("ArtikelTeilekennzeichnung", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty ArtikelVersorgungsnummerProperty = DependencyProperty.Register("ArtikelVersorgungsnummer", typeof(string), typeof(WeldelioPrintPositionPresenter));

        /// <summary>
        /// Nullable DateTime, so an unset value reads null rather than DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty DateOfDeliveryProperty = DependencyProperty.Register("DateOfDelivery", typeof(DateTime?), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty EanProperty = DependencyProperty.Register("Ean", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty ExcpectedDateOfDeliveryProperty = DependencyProperty.Register("ExcpectedDateOfDelivery", typeof(DateTime?), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty GuetepruefungProperty = DependencyProperty.Register("Guetepruefung", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty LieferzeitTagProperty = DependencyProperty.Register("LieferzeitTag", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty MengeneinheitBezeichnungProperty = DependencyProperty.Register("MengeneinheitBezeichnung", typeof(string), typeof(WeldelioPrintPositionPresenter));

        /// <summary>
        /// Registered as int? to match the wrapper's cast. Registering a plain int would make the
        /// default 0 instead of null.
        /// </summary>
        public static readonly DependencyProperty MengeProperty = DependencyProperty.Register("Menge", typeof(int?), typeof(WeldelioPrintPositionPresenter));

        /// <summary>
        /// The only registration in this group with an explicit default. It must stay an int,
        /// because the wrapper unboxes with (int).
        /// </summary>
        public static readonly DependencyProperty PartsPerPackageProperty = DependencyProperty.Register("PartsPerPackage", typeof(int), typeof(WeldelioPrintPositionPresenter), new PropertyMetadata(1));

        /// <summary>
        /// Money? properties registered without metadata default to null.
        /// </summary>
        public static readonly DependencyProperty PricePerUnitProperty = DependencyProperty.Register("PricePerUnit", typeof(Money?), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty PriceTotalProperty = DependencyProperty.Register("PriceTotal", typeof(Money?), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty VerpackungsstufeProperty = DependencyProperty.Register("Verpackungsstufe", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty Zusatzkosten1TextProperty = DependencyProperty.Register("Zusatzkosten1Text", typeof(string), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty Zusatzkosten1ValueProperty = DependencyProperty.Register("Zusatzkosten1Value", typeof(Money?), typeof(WeldelioPrintPositionPresenter));

        public static readonly DependencyProperty Zusatzkosten2TextProperty = DependencyProperty.Register("Zusatzkosten2Text", typeof(string), typeof(WeldelioPrintPositionPresenter));

        /// <summary>
        /// Like every registration here, it has no change callback, so nothing in this class reacts
        /// when the value changes.
        /// </summary>
        public static readonly DependencyProperty Zusatzkosten2ValueProperty = DependencyProperty.Register("Zusatzkosten2Value", typeof(Money?), typeof(WeldelioPrintPositionPresenter));

        #endregion

    }
}
