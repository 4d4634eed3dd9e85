/*
 * Dialog header that requires its DataContext to implement
 * IErstellenBarbeitenDialogHeaderViewModel, and otherwise carries five plain dependency properties
 * for its template to show. The check runs on every DataContext change, including a DataContext
 * inherited from a parent element. So placing the header under a DataContext of another type
 * throws at once, instead of letting the bindings fail silently.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using de.BrileTia.Core;
using de.BrileTia.Core.Data;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class ErstellenBarbeitenDialogHeader : HeaderedContentControl
    {
        static ErstellenBarbeitenDialogHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ErstellenBarbeitenDialogHeader), new FrameworkPropertyMetadata(typeof(ErstellenBarbeitenDialogHeader)));
        }

        public ErstellenBarbeitenDialogHeader()
        {
            // Attached in the constructor, so the check also covers a DataContext that is set or
            // inherited before the header is loaded.
            DataContextChanged += ErstellenBarbeitenDialogHeader_DataContextChanged;
        }

        /// <summary>
        /// The Category attribute only groups the property in the designer's property grid.
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public DateTime? ErstelltAm
        {
            get { return (DateTime?)GetValue(ErstelltAmProperty); }
            set { SetValue(ErstelltAmProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public long? ErstelltVonMitarbeiter
        {
            get { return (long?)GetValue(ErstelltVonMitarbeiterProperty); }
            set { SetValue(ErstelltVonMitarbeiterProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public DateTime? GeaendertAm
        {
            get { return (DateTime?)GetValue(GeaendertAmProperty); }
            set { SetValue(GeaendertAmProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public long? GeaendertVonMitarbeiter
        {
            get { return (long?)GetValue(GeaendertVonMitarbeiterProperty); }
            set { SetValue(GeaendertVonMitarbeiterProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public string InfoText
        {
            get { return (string)GetValue(InfoTextProperty); }
            set { SetValue(InfoTextProperty, value); }
        }

        /// <summary>
        /// None of these registrations sets metadata, so each value defaults to null and no
        /// callback reacts to changes; the control only hands the values to its template.
        /// </summary>
        public static readonly DependencyProperty ErstelltAmProperty = DependencyProperty.Register("ErstelltAm", typeof(DateTime?), typeof(ErstellenBarbeitenDialogHeader));
        public static readonly DependencyProperty ErstelltVonMitarbeiterProperty = DependencyProperty.Register("ErstelltVonMitarbeiter", typeof(long?), typeof(ErstellenBarbeitenDialogHeader));
        public static readonly DependencyProperty GeaendertAmProperty = DependencyProperty.Register("GeaendertAm", typeof(DateTime?), typeof(ErstellenBarbeitenDialogHeader));
        public static readonly DependencyProperty GeaendertVonMitarbeiterProperty = DependencyProperty.Register("GeaendertVonMitarbeiter", typeof(long?), typeof(ErstellenBarbeitenDialogHeader));
        /// <summary>
        /// The cast selects the PropertyMetadata overload that takes a callback, so the default
        /// value stays null and there is no callback.
        /// </summary>
        public static readonly DependencyProperty InfoTextProperty = DependencyProperty.Register("InfoText", typeof(string), typeof(ErstellenBarbeitenDialogHeader), new PropertyMetadata(null as PropertyChangedCallback));

        private void ErstellenBarbeitenDialogHeader_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext is allowed. Any other value must implement the interface, or an
            // InvalidCastException naming its type is thrown.
            if (e.NewValue is IErstellenBarbeitenDialogHeaderViewModel == false && e.NewValue != null)
                throw new InvalidCastException($"{e.NewValue.GetType()} implementiert nicht das Interface {typeof(IErstellenBarbeitenDialogHeaderViewModel)}!");
        }
    }
}
