/*
 * Lays out equally sized items in one vertical column and does its own scrolling through
 * IScrollInfo. On each measure it recomputes the extent from the item count and clamps the offset.
 * It then realizes containers only for the items whose slots meet the viewport and removes all
 * other children. Arrange places each child at its item's absolute slot, and a render transform
 * shifts the whole panel by the scroll offset. The index of the first visible item is published
 * through FirstVisiblePage and FirstVisiblePageChanged.
 */
using System;
using System.Collections.Specialized;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Xps.Serialization;
using de.BrileTia.Core;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    public
    class PrintPanel : VirtualizingPanel, IScrollInfo
    {
        /// <summary>
        /// The size of a single item within the panel.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty = DependencyProperty.RegisterAttached(nameof(ItemSize), typeof(Size), typeof(PrintPanel), new FrameworkPropertyMetadata(new Size(0, 0), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// The key identifying the <see cref="FirstVisiblePage"/> property.
        /// </summary>
        private static readonly DependencyProperty FirstVisiblePagePropertyKey = DependencyProperty.RegisterAttached(nameof(FirstVisiblePage), typeof(int?), typeof(PrintPanel), new PropertyMetadata(null, FirstVisiblePagePropertyKeyChangedCallback));

        /// <summary>
        /// Identifies the <see cref="FirstVisiblePage"/> property.
        /// </summary>
        public static readonly DependencyProperty FirstVisiblePageProperty = FirstVisiblePagePropertyKey;

        /// <summary>
        /// Holds the negated scroll offset. Children keep their absolute positions, so scrolling
        /// only moves this transform and never re-arranges them.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();
        /// <summary>
        /// Total scrollable size: ItemSize.Width wide and ItemSize.Height times the item count
        /// tall.
        /// </summary>
        private Size _extent = new Size(0, 0);
        /// <summary>
        /// Current scroll position, kept between 0 and extent minus viewport by
        /// InternalSetHorizontalOffset and InternalSetVerticalOffset.
        /// </summary>
        private Point _offset;
        /// <summary>
        /// The last size given to measure or arrange.
        /// </summary>
        private Size _viewport = new Size(0, 0);

        public
        PrintPanel()
        {
            // this is to reflect children offset to their placement in panel's coordinates
            RenderTransform = _trans;
        }

        /// <summary>
        /// Raised when the value of the <see cref="FirstVisiblePage"/> property is changed.
        /// </summary>
        public event EventHandler<int?> FirstVisiblePageChanged;

        public bool
        CanHorizontallyScroll
        { get; set; }

        public bool
        CanVerticallyScroll
        { get; set; }

        public double
        ExtentHeight
        { get { return _extent.Height; } }

        public double
        ExtentWidth
        { get { return _extent.Width; } }

        /// <summary>
        /// Gets the index of the first visible item within the context of the owning <see cref="ItemsControl"/>.
        /// </summary>
        public int? FirstVisiblePage
        {
            get { return (int?)GetValue(FirstVisiblePageProperty); }
            // Writing a new value runs FirstVisiblePagePropertyKeyChangedCallback, which raises
            // FirstVisiblePageChanged. Writing the value it already holds raises nothing, because
            // dependency properties report only real changes.
            protected set { SetValue(FirstVisiblePagePropertyKey, value); }
        }

        public double
        HorizontalOffset
        { get { return _offset.X; } }

        /// <summary>
        /// Gets or sets the item size for all data items in this panel.
        /// </summary>
        public Size ItemSize
        {
            get { return (Size)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        public ScrollViewer
        ScrollOwner
        { get; set; }

        public double
        VerticalOffset
        { get { return _offset.Y; } }

        public double
        ViewportHeight
        { get { return _viewport.Height; } }

        public double
        ViewportWidth
        { get { return _viewport.Width; } }

        /// <summary>
        /// Line steps move 10 units and the setter clamps the result, so LineUp at offset 4 lands
        /// on 0.
        /// </summary>
        public void
        LineDown() =>
            SetVerticalOffset(VerticalOffset + 10);

        public void
        LineLeft() =>
            SetHorizontalOffset(HorizontalOffset - 10);

        public void
        LineRight() =>
            SetHorizontalOffset(HorizontalOffset + 10);

        public void
        LineUp() =>
            SetVerticalOffset(VerticalOffset - 10);

        public Rect
        MakeVisible(Visual visual, Rect rectangle) =>
            new Rect();

        public void
        MouseWheelDown() =>
            LineDown();

        public void
        MouseWheelLeft() =>
            LineLeft();

        public void
        MouseWheelRight() =>
            LineRight();

        public void
        MouseWheelUp() =>
            LineUp();

        /// <summary>
        /// Moves by one full viewport: offset 100 with viewport height 600 becomes 700, or less if
        /// clamped at the end.
        /// </summary>
        public void
        PageDown() =>
            SetVerticalOffset(VerticalOffset + _viewport.Height);

        public void
        PageLeft() =>
            throw new InvalidOperationException();

        public void
        PageRight() =>
            throw new InvalidOperationException();

        public void
        PageUp() =>
            SetVerticalOffset(VerticalOffset - _viewport.Height);

        /// <summary>
        /// The offset is clamped and applied first. Invalidating measure then makes MeasureOverride
        /// realize the items that scroll into view.
        /// </summary>
        public void
        SetHorizontalOffset(double offset)
        {
            InternalSetHorizontalOffset(offset);
            InvalidateMeasure();
        }

        public void
        SetVerticalOffset(double offset)
        {
            InternalSetVerticalOffset(offset);
            InvalidateMeasure();
        }

        /// <summary>
        /// Refreshes the scroll state for the final size. Each realized child is then mapped back
        /// to its item index and placed at that item's slot.
        /// </summary>
        protected override
        Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            UpdateScrollInfo(finalSize);

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];

                // Map the child index to an item index.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));

                ArrangeChild(itemIndex, child, finalSize);
            }

            return finalSize;
        }

        /// <summary>
        /// Always reports the full available size as the desired size. Between those steps it
        /// updates the scroll info, generates the visible containers and trims every other child.
        /// </summary>
        protected override
        Size MeasureOverride(Size availableSize)
        {
            UpdateScrollInfo(availableSize);

            // GetVisibleRange divides by the item height, so without a positive size nothing is
            // generated and no page counts as visible.
            if (ItemSize.Height <= 0 || ItemSize.Width <= 0)
            {
                FirstVisiblePage = default(int?);
                return availableSize;
            }

            int minDesiredGenerated;
            int maxDesiredGenerated;
            GetVisibleRange(out minDesiredGenerated, out maxDesiredGenerated);
            // Setting this on every measure raises FirstVisiblePageChanged whenever scrolling
            // reaches a new first item.
            FirstVisiblePage = minDesiredGenerated;

            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // Get the generator position of the first visible data item.
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(minDesiredGenerated);

            // index is used to track the current child.
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

            // Passing true allows generation to start on an already realized container, which
            // GenerateNext returns with newlyRealized false and which is then left in place.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                // When the range is empty, as with no items (last index -1), the loop body never
                // runs.
                for (int itemIndex = minDesiredGenerated; itemIndex <= maxDesiredGenerated; ++itemIndex, ++childIndex)
                {
                    UIElement child = generator.GenerateNext(out bool newlyRealized) as UIElement;
                    if (newlyRealized)
                    {
                        // Figure out if we need to insert the child at the end or somewhere in the middle.
                        if (childIndex >= children.Count)
                        {
                            AddInternalChild(child);
                        }
                        else
                        {
                            InsertInternalChild(childIndex, child);
                        }

                        // Prepares the container only after it is a child of the panel. Containers
                        // that were already realized skip this.
                        generator.PrepareItemContainer(child);
                    }

                    // Every child is measured at exactly ItemSize, whatever its content wants.
                    child.Measure(ItemSize);
                }
            }

            // Releases the children left from earlier passes that now fall outside the range, so
            // the child count follows the visible item count.
            CleanUpItems(minDesiredGenerated, maxDesiredGenerated);

            return availableSize;
        }

        /// <summary>
        /// For removed, replaced or moved items the matching visual children are dropped right
        /// away; other actions change nothing here and are left to the next measure.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        /// <summary>
        /// Event-handler invoked when the value of the <see cref="FirstVisiblePage"/> property is changed.
        /// </summary>
        private static void
        FirstVisiblePagePropertyKeyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrintPanel panel)
            {
                panel.FirstVisiblePageChanged?.Invoke(panel, e.NewValue as int?);
            }
        }

        /// <summary>
        /// Item n sits at y = n × ItemSize.Height. For example, item 3 with height 400 is at y =
        /// 1200, and the render transform then shifts it by the scroll offset.
        /// </summary>
        private
        void ArrangeChild(int itemIndex, UIElement child, Size finalSize) =>
            child.Arrange(new Rect(0, itemIndex * ItemSize.Height, ItemSize.Width, ItemSize.Height));

        /// <summary>
        /// The extent depends only on the item size and count, not on availableSize: 10 items of
        /// 300×400 give 300×4000.
        /// </summary>
        private
        Size CalculateExtent(Size availableSize, int itemCount) =>
            new Size(ItemSize.Width, ItemSize.Height * itemCount);

        /// <summary>
        /// Walks the children from last to first so that each removal does not shift the indices
        /// still to be checked. Every child outside the range has its container removed from the
        /// generator and is dropped from the visual children.
        /// </summary>
        private
        void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            for (int i = children.Count - 1; i >= 0; i--)
            {
                var childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);

                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Offset 950, viewport 1000 and item height 400 give first = floor(2.375) = 2 and last =
        /// ceil(4.875) − 1 = 4. With 3 items, last is clamped to 2, and with none it becomes −1.
        /// </summary>
        private void
        GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            firstVisibleItemIndex = (int)Math.Floor(_offset.Y / ItemSize.Height);
            lastVisibleItemIndex = (int)Math.Ceiling((_offset.Y + _viewport.Height) / ItemSize.Height) - 1;

            var itemsControl = ItemsControl.GetItemsOwner(this);
            var itemCount = itemsControl.HasItems ? itemsControl.Items.Count : 0;
            if (lastVisibleItemIndex >= itemCount)
            {
                lastVisibleItemIndex = itemCount - 1;
            }
        }

        /// <summary>
        /// Negative offsets, or a viewport at least as wide as the extent, give 0. Otherwise the
        /// end is clamped: extent 4000, viewport 1000 and offset 3500 become 3000. The value is
        /// stored, the ScrollViewer is told to re-read, and the transform moves by the negated
        /// amount.
        /// </summary>
        private void
        InternalSetHorizontalOffset(double offset)
        {
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Width >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            _offset.X = offset;

            ScrollOwner?.InvalidateScrollInfo();

            _trans.X = -offset;
        }

        /// <summary>
        /// Same clamping and update as the horizontal case, on the Y axis.
        /// </summary>
        private void
        InternalSetVerticalOffset(double offset)
        {
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Height >= _extent.Height)
                {
                    offset = _extent.Height - _viewport.Height;
                }
            }

            _offset.Y = offset;

            ScrollOwner?.InvalidateScrollInfo();

            _trans.Y = -offset;
        }

        /// <summary>
        /// Re-clamps the stored offset without invalidating measure, since this runs inside measure
        /// and arrange.
        /// </summary>
        private void
        RefreshScrollOffset()
        {
            InternalSetVerticalOffset(_offset.Y);
            InternalSetHorizontalOffset(_offset.X);
        }

        /// <summary>
        /// The extent follows the current item count and the viewport takes the size passed in. The
        /// owning ScrollViewer is told when either value changes.
        /// </summary>
        private void
        UpdateScrollInfo(Size availableSize)
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            int itemCount = itemsControl.HasItems ? itemsControl.Items.Count : 0;

            Size extent = CalculateExtent(availableSize, itemCount);

            if (extent != _extent)
            {
                _extent = extent;
                ScrollOwner?.InvalidateScrollInfo();
            }

            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                ScrollOwner?.InvalidateScrollInfo();
            }

            // The offset is clamped against the new extent and viewport, so a shrink takes
            // effect in this pass.
            RefreshScrollOffset();
        }
    }
}
