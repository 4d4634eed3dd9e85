/*
 * Shows a preview of the database item selected by ID. The ID dependency property is passed to an
 * IDBPreviewDataContext view model, and that view model loads the item when the control is loaded.
 * The template's loading overlay is bound to the view model's IsLoading. The view model must come
 * through the constructor, because it is also the DataContext and the binding source.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using de.BrileTia.Core;
using de.BrileTia.Core.Data;
using de.BrileTia.UI;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class DBPreviewElement : ContentControl
    {
        static DBPreviewElement()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DBPreviewElement), new FrameworkPropertyMetadata(typeof(DBPreviewElement)));
        }

        public DBPreviewElement()
        {
            // Only the designer may use this constructor; at runtime it throws, because no view
            // model would exist.
            if (!this.IsInDesignMode())
                throw new NotSupportedException("Not supported at runtime");
        }
        public DBPreviewElement(IDBPreviewDataContext dc)
        {
            vModel = dc;
            this.DataContext = dc;

            this.Loaded += DBPreviewElement_Loaded;
        }


        private readonly IDBPreviewDataContext vModel;
        private Metro.Controls.LoadingControl PART_LoadingControl;

        [Category("BrileTia WELDELIO")]
        public long? ID
        {
            get { return GetValue(IDProperty) as long?; }
            set { SetValue(IDProperty, value); }
        }
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(long?), typeof(DBPreviewElement), new PropertyMetadata(IDPropertyChanged));


        #region Template
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            PART_LoadingControl = GetTemplateChild("PART_LoadingControl") as Metro.Controls.LoadingControl;
            PART_LoadingControl.SetBinding(de.BrileTia.UI.Controls.OverlayControlBase.ShowProperty, new Binding("IsLoading") { Source = vModel });
        }
        #endregion


        private static void IDPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Passes the new ID to the view model; a value that is not a long arrives as null.
            if (d is DBPreviewElement i)
                i.vModel.SetID(e.NewValue as long?);
        }
        private void DBPreviewElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, and WPF raises that again each time the element is
            // re-added to a visual tree, so the item can load more than once.
            vModel.LoadItem();
        }
    }
}
