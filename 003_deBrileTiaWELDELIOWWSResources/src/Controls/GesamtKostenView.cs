/*
 * Displays cost totals: the Brutto and Netto amounts as nullable Money, plus a list of
 * GesamtkostenMwSt entries for the template to render. IsExpanded, true by default, is the only
 * value kept in saved window state. GesamtkostenViewStateHandler copies it into a
 * GesamtkostenViewStateElement when state is taken and writes it back on restore.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.UI.SaveWindowState.PredefinedElements;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class GesamtkostenView : Control
    {
        static GesamtkostenView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GesamtkostenView), new FrameworkPropertyMetadata(typeof(GesamtkostenView)));
        }
        
        public Money? Brutto
        {
            get { return (Money?)GetValue(BruttoProperty); }
            set { SetValue(BruttoProperty, value); }
        }
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public IEnumerable<GesamtkostenMwSt> MwSts
        {
            get { return (IEnumerable<GesamtkostenMwSt>)GetValue(MwStsProperty); }
            set { SetValue(MwStsProperty, value); }
        }
        public Money? Netto
        {
            get { return (Money?)GetValue(NettoProperty); }
            set { SetValue(NettoProperty, value); }
        }

        /// <summary>
        /// Nothing here computes Brutto or Netto from MwSts. Callers set all three independently,
        /// and null leaves an amount unset.
        /// </summary>
        public static readonly DependencyProperty BruttoProperty = DependencyProperty.Register("Brutto", typeof(Money?), typeof(GesamtkostenView));
        /// <summary>
        /// Starts expanded until a binding or a restored state changes it.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(GesamtkostenView), new PropertyMetadata(true));
        public static readonly DependencyProperty MwStsProperty = DependencyProperty.Register("MwSts", typeof(IEnumerable<GesamtkostenMwSt>), typeof(GesamtkostenView));
        public static readonly DependencyProperty NettoProperty = DependencyProperty.Register("Netto", typeof(Money?), typeof(GesamtkostenView));
    }
    /// <summary>
    /// Serialized to XML, with IsExpanded written as an attribute rather than a child element.
    /// </summary>
    [Serializable]
    public sealed class GesamtkostenViewStateElement : StateElement
    {
        [System.Xml.Serialization.XmlAttribute]
        public bool IsExpanded { get; set; }
    }
    internal sealed class GesamtkostenViewStateHandler : FrameworkElementHandlerBase<GesamtkostenView, GesamtkostenViewStateElement>
    {
        protected override GesamtkostenViewStateElement Get(GesamtkostenView obj)
        {
            return new GesamtkostenViewStateElement() { IsExpanded = obj.IsExpanded };
        }
        protected override void Restore(GesamtkostenView obj, GesamtkostenViewStateElement data)
        {
            // Sets the property as a local value. In WPF that replaces any one-way binding on
            // IsExpanded.
            obj.IsExpanded = data.IsExpanded;
        }
    }
}
