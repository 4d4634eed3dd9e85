using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace de.BrileTia.Printing.Controls
{
    /// <summary>
    /// The list of a list page: shows the page's ListItems unless the template binds ItemsSource
    /// itself. Its template holds a ScrollViewer whose width the list page measures items against.
    /// </summary>
    public class PrintItemsControl : ItemsControl
    {
        static PrintItemsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PrintItemsControl), new FrameworkPropertyMetadata(typeof(PrintItemsControl)));
        }

        public PrintItemsControl()
        {
            // ListItems is inherited from the page, so reading it on the control itself finds the
            // items of the page it stands on.
            SetBinding(ItemsSourceProperty, new Binding { Path = new PropertyPath(PageProperties.ListItemsProperty), RelativeSource = RelativeSource.Self });
        }

        public ScrollViewer ScrollViewer { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ScrollViewer = GetTemplateChild("PART_ScrollViewer") as ScrollViewer;
        }

        protected override DependencyObject GetContainerForItemOverride() => new PrintItemsControlItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is PrintItemsControlItem;
    }
}
