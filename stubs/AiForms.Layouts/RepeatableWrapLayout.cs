// Stand-in for AiForms.Layouts (not served here): the wrap layout that repeats its item template,
// written from the app's code and XAML. One child per item of ItemsSource, made from ItemTemplate
// with the item as its BindingContext, rebuilt when the items change, and
// laid out in rows of UniformColumns equal columns.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class RepeatableWrapLayout : Layout<View>
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RepeatableWrapLayout),
            propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeatableWrapLayout),
            propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b).Rebuild());

        private double _spacing;
        private int _uniformColumns;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>The gap between columns and between rows.</summary>
        public double Spacing
        {
            get => _spacing;
            set { _spacing = value; InvalidateLayout(); }
        }

        /// <summary>The number of equal columns per row.</summary>
        public int UniformColumns
        {
            get => _uniformColumns;
            set { _uniformColumns = value; InvalidateLayout(); }
        }

        private void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= OnCollectionChanged;
            if (newItems != null)
                newItems.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }

        /// <summary>
        /// UniformColumns of zero or less counts as one column here, which puts every item in its
        /// own row. In AiForms, a UniformColumns of zero means the items are not made uniform, and
        /// they wrap by their own widths.
        /// </summary>
        private int Columns => Math.Max(1, UniformColumns);

        private double ColumnWidth(double width) => double.IsInfinity(width)
            ? Children.Select(c => c.Measure(double.PositiveInfinity, double.PositiveInfinity).Request.Width).DefaultIfEmpty().Max()
            : Math.Max(0, (width - Spacing * (Columns - 1)) / Columns);

        /// <summary>The height of each row: its tallest child at the column width.</summary>
        private double[] RowHeights(double columnWidth) => Children
            .Select((c, i) => new { Row = i / Columns, c.Measure(columnWidth, double.PositiveInfinity).Request.Height })
            .GroupBy(c => c.Row, c => c.Height)
            .Select(g => g.Max())
            .ToArray();

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var columnWidth = ColumnWidth(widthConstraint - Padding.HorizontalThickness);
            var rows = RowHeights(columnWidth);
            var columns = Math.Min(Columns, Children.Count);
            var size = new Size(
                columnWidth * columns + Spacing * Math.Max(0, columns - 1) + Padding.HorizontalThickness,
                rows.Sum() + Spacing * Math.Max(0, rows.Length - 1) + Padding.VerticalThickness);
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            var columnWidth = ColumnWidth(width);
            var rows = RowHeights(columnWidth);
            var top = y;
            for (var i = 0; i < Children.Count; i++)
            {
                var row = i / Columns;
                if (i > 0 && i % Columns == 0)
                    top += rows[row - 1] + Spacing;
                var left = x + (i % Columns) * (columnWidth + Spacing);
                LayoutChildIntoBoundingRegion(Children[i], new Rectangle(left, top, columnWidth, rows[row]));
            }
        }
    }
}
