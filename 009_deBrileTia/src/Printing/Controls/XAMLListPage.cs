/*
 * A page that fills its print list control with items until the control is full and leaves the
 * rest for later pages. FillPrintDataItemList moves items one at a time into the page data,
 * measures after each one through CalculateTakenHeight, and reports whether any items remain.
 */
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Windows.Controls;
using System.Collections.Generic;
using MahApps.Metro.Controls;

namespace de.BrileTia.Printing.Controls
{
    public class XAMLListPage : XAMLPage
    {
        public static readonly DependencyProperty ListItemsProperty;

        static XAMLListPage()
        {
            // AddOwner reuses the property that PageProperties registered, so both owners share
            // one identity.
            ListItemsProperty = PageProperties.ListItemsProperty.AddOwner(
                typeof(XAMLListPage));
        }

        public IEnumerable ListItems
        {
            get
            {
                return (IEnumerable)GetValue(ListItemsProperty);
            }
            set
            {
                SetValue(ListItemsProperty, value);
            }
        }

        internal bool FillPrintDataItemList<TListItem>(ListPageData data, List<TListItem> source) 
            where TListItem : INotifyPropertyChanged
        {
            var printItemsControl = TreeHelper.FindChild<PrintItemsControl>(this, null);
            var panel = TreeHelper.FindChild<Panel>(TreeHelper.FindChild<ItemsPresenter>(printItemsControl, null), null);
            if (printItemsControl == null)
            {
                MessageBox.Show("PrintItemsControl not found! Check your Printform!");
                return false;
            }

            while (source.Count > 0)
            {
                var item = source.First();
                data.Items.Add(item);
                var takenHeight = CalculateTakenHeight(printItemsControl, panel);
                // Example: the control is 500 high and the items are 200 high. After two items the
                // sum is 400; the third makes 600 >= 500, so it is removed again and stays in
                // source, and the method returns true. The first item is always kept, so a
                // non-empty source always loses at least one item.
                if (data.Items.Count > 1 && takenHeight >= printItemsControl.ActualHeight)
                {
                    data.Items.Remove(item);
                    break;
                }
                else
                {
                    source.Remove(item);
                }
            }
            return (source.Count > 0);
        }

        private static double CalculateTakenHeight(PrintItemsControl list, Panel panel)
        {
            double height = 0;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(panel); i++)
            {
                if (VisualTreeHelper.GetChild(panel, i) is FrameworkElement item)
                {
                    // Elements that have zero size or stale layout are measured at the scroll
                    // viewer's width with unlimited height, so wrapped content reports its real
                    // height.
                    if (item.DesiredSize.Width == 0 && item.DesiredSize.Height == 0 || !item.IsArrangeValid || !item.IsMeasureValid)
                    {
                        item.MaxWidth = list.ScrollViewer.ActualWidth;
                        item.Measure(new System.Windows.Size(list.ScrollViewer.ActualWidth, double.PositiveInfinity));
                        item.Arrange(new Rect(item.DesiredSize));
                    }
                    height += item.DesiredSize.Height;
                }
            }

            return height;
        }
    }
}
