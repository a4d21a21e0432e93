// Stand-in for Syncfusion's data grid (Syncfusion.SfDataGrid.XForms is not served here), written from
// the app's calls and XAML: a plain Xamarin.Forms view that lays out a header row and one row per item
// of ItemsSource, one cell per column from the column's templates, and raises GridTapped when a cell
// is tapped. It draws nothing
// more than the cells it holds.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public enum ColumnSizer { None, Star }

    public enum VerticalOverScrollMode { None }

    public enum GridLinesVisibility { None, Horizontal }

    public class GridTappedEventArgs : EventArgs
    {
        internal GridTappedEventArgs(object rowData) { RowData = rowData; }

        /// <summary>The item of the tapped row; null for the header row.</summary>
        public object RowData { get; }
    }

    /// <summary>
    /// The look of a grid's rows. Derive and override to change it; the grid asks when it lays out
    /// its rows.
    /// </summary>
    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() => Color.Default;

        public virtual Color GetRecordBackgroundColor() => Color.Default;

        /// <summary>Lines are one-unit gaps between the cells.</summary>
        public virtual GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.Horizontal;
    }

    /// <summary>One column: what its header and its cells show.</summary>
    public abstract class GridColumn : BindableObject
    {
        public static readonly BindableProperty FontAttributeProperty =
            BindableProperty.Create(nameof(FontAttribute), typeof(FontAttributes), typeof(GridColumn), FontAttributes.None);

        public FontAttributes FontAttribute { get => (FontAttributes)GetValue(FontAttributeProperty); set => SetValue(FontAttributeProperty, value); }
        public string HeaderText { get; set; }
        public string MappingName { get; set; }
        /// <summary>A fixed width; 0 leaves it to the grid's ColumnSizer.</summary>
        public double Width { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public double CellTextSize { get; set; } = -1;
    }

    public class GridTemplateColumn : GridColumn { }

    /// <summary>
    /// Header cells come from each column's HeaderTemplate, record cells from its CellTemplate. The
    /// cells are rebuilt whenever the items, columns, header height, sizing or style change, and
    /// whenever an observed collection changes.
    /// </summary>
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(object), null);
        /// <summary>Height of the header row; -1 sizes it by its content.</summary>
        public static readonly BindableProperty HeaderRowHeightProperty = Create(nameof(HeaderRowHeight), typeof(double), -1d);
        public static readonly BindableProperty GridStyleProperty = Create(nameof(GridStyle), typeof(DataGridStyle), null);
        public static readonly BindableProperty ColumnSizerProperty = Create(nameof(ColumnSizer), typeof(ColumnSizer), ColumnSizer.None);

        private readonly ScrollView scroll = new ScrollView();
        private INotifyCollectionChanged observed;

        public SfDataGrid()
        {
            Columns.CollectionChanged += OnCollectionChanged;
            Content = scroll;
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public double HeaderRowHeight { get => (double)GetValue(HeaderRowHeightProperty); set => SetValue(HeaderRowHeightProperty, value); }
        public DataGridStyle GridStyle { get => (DataGridStyle)GetValue(GridStyleProperty); set => SetValue(GridStyleProperty, value); }
        /// <summary>Star: columns with no Width share the width left.</summary>
        public ColumnSizer ColumnSizer { get => (ColumnSizer)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public bool AutoGenerateColumns { get; set; }
        public VerticalOverScrollMode VerticalOverScrollMode { get; set; }

        public event EventHandler<GridTappedEventArgs> GridTapped;

        private static BindableProperty Create(string name, Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(SfDataGrid), defaultValue, propertyChanged: (b, o, n) => ((SfDataGrid)b).Refresh());

        private void Refresh()
        {
            if (observed != ItemsSource as INotifyCollectionChanged)
            {
                if (observed != null)
                    observed.CollectionChanged -= OnCollectionChanged;
                observed = ItemsSource as INotifyCollectionChanged;
                if (observed != null)
                    observed.CollectionChanged += OnCollectionChanged;
            }
            var style = GridStyle ?? new DataGridStyle();
            var lines = style.GetGridLinesVisibility();
            var table = new Grid { RowSpacing = lines == GridLinesVisibility.Horizontal ? 1 : 0, ColumnSpacing = 0 };
            bool share = ColumnSizer == ColumnSizer.Star;
            foreach (var column in Columns)
                table.ColumnDefinitions.Add(new ColumnDefinition { Width = column.Width > 0 ? new GridLength(column.Width) : share ? GridLength.Star : GridLength.Auto });

            AddRow(table, null, HeaderRowHeight, style.GetHeaderBackgroundColor(), column => column.HeaderTemplate);
            if (ItemsSource is IEnumerable items)
                foreach (object item in items)
                    AddRow(table, item, -1, style.GetRecordBackgroundColor(), column => column.CellTemplate);
            scroll.Content = table;
        }

        /// <summary>Adds a row of cells; item is null for the header row, which keeps the grid's BindingContext.</summary>
        private void AddRow(Grid table, object item, double height, Color background, Func<GridColumn, DataTemplate> template)
        {
            int row = table.RowDefinitions.Count;
            table.RowDefinitions.Add(new RowDefinition { Height = height > 0 ? new GridLength(height) : GridLength.Auto });
            for (int i = 0; i < Columns.Count; i++)
            {
                var cell = new ContentView { BackgroundColor = background, Content = (View)template(Columns[i]).CreateContent() };
                if (item != null)
                    cell.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => GridTapped?.Invoke(this, new GridTappedEventArgs(item));
                cell.GestureRecognizers.Add(tap);
                table.Children.Add(cell, i, row);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();
    }
}
