// Stand-in for Syncfusion's list view (Syncfusion.SfListView.XForms is not served here), written from
// the app's calls and XAML: a plain Xamarin.Forms view that lays out one row per item of ItemsSource
// from ItemTemplate and raises ItemTapped when a row is tapped, and ItemDragging (its start, then the
// drop with the old and new index) when a row is dragged onto another. It draws nothing more than its rows.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Multiple }

    public enum AutoFitMode { None, Height }

    [Flags]
    public enum DragStartMode { OnHold = 1, OnDragIndicator = 2 }

    public enum DragAction { Start, Drop }

    public enum ItemType { Record }

    public enum LoadMoreOption { Manual }

    public class ItemTappedEventArgs : EventArgs
    {
        internal ItemTappedEventArgs(object itemData) { ItemData = itemData; }

        /// <summary>The item of ItemsSource whose row was tapped.</summary>
        public object ItemData { get; }
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        public DragAction Action { get; internal set; }
        public int OldIndex { get; internal set; }
        public int NewIndex { get; internal set; }
    }

    public class SwipeStartedEventArgs : EventArgs { }

    public class SwipeEndedEventArgs : EventArgs { }

    /// <summary>
    /// Scrolls a column of rows, one per item. The rows are rebuilt whenever the items, the
    /// template, the sizes or the generator change, and whenever an observed collection changes.
    /// A Grid, so that the Grid.RowSpacing and Grid.ColumnSpacing the app's XAML gives it apply.
    /// </summary>
    public class SfListView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable), null);
        public static readonly BindableProperty ItemTemplateProperty = Create(nameof(ItemTemplate), typeof(DataTemplate), null);
        /// <summary>Height of every row unless AutoFitMode is Height; -1 sizes rows by their content.</summary>
        public static readonly BindableProperty ItemSizeProperty = Create(nameof(ItemSize), typeof(double), -1d);
        /// <summary>Space around each row. A bindable property, so a double resource converts to a Thickness.</summary>
        public static readonly BindableProperty ItemSpacingProperty = Create(nameof(ItemSpacing), typeof(Thickness), default(Thickness));

        private readonly StackLayout rows = new StackLayout { Spacing = 0 };
        private INotifyCollectionChanged observed;
        private ItemGenerator itemGenerator;
        private int dragged;

        public SfListView()
        {
            itemGenerator = new ItemGenerator(this);
            Children.Add(new ScrollView { Content = rows });
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public SelectionMode SelectionMode { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public bool AllowSwiping { get; set; }
        public DragStartMode DragStartMode { get; set; }

        /// <summary>Makes the row containers; set it to supply rows of a subclass of ListViewItem.</summary>
        public ItemGenerator ItemGenerator { get => itemGenerator; set { itemGenerator = value; Refresh(); } }

        /// <summary>The items as the list shows them.</summary>
        public global::Syncfusion.DataSource.DataSource DataSource { get; } = new global::Syncfusion.DataSource.DataSource();

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemDraggingEventArgs> ItemDragging;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        /// <summary>Measures the row at index again, or every row for -1.</summary>
        public void ForceUpdateItemSize(int index)
        {
            for (int i = 0; i < rows.Children.Count; i++)
                if (index < 0 || index == i)
                    ((ListViewItem)rows.Children[i]).UpdateSize();
        }

        /// <summary>Rows here never swipe open, so there is no swiped row to close.</summary>
        public void ResetSwipe(bool animated)
        {
        }

        private static BindableProperty Create(string name, Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(SfListView), defaultValue, propertyChanged: (b, o, n) => ((SfListView)b).Refresh());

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
            DataSource.Reset(ItemsSource);
            rows.Children.Clear();
            if (ItemTemplate == null || itemGenerator == null)
                return;
            var items = DataSource.DisplayItems;
            for (int i = 0; i < items.Count; i++)
            {
                object item = items[i];
                var row = itemGenerator.CreateListViewItem(i, ItemType.Record, item);
                row.BindingContext = item;
                row.HeightRequest = AutoFitMode == AutoFitMode.Height ? -1 : ItemSize;
                row.Padding = ItemSpacing;
                object content = ItemTemplate.CreateContent();
                row.Children.Add(content as View ?? ((ViewCell)content).View);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
                row.GestureRecognizers.Add(tap);
                if (DragStartMode != 0)
                {
                    int index = i;
                    var drag = new DragGestureRecognizer();
                    drag.DragStarting += (s, e) => ItemDragging?.Invoke(this, new ItemDraggingEventArgs { Action = DragAction.Start, OldIndex = dragged = index, NewIndex = index });
                    var drop = new DropGestureRecognizer();
                    drop.Drop += (s, e) =>
                    {
                        e.Handled = true;
                        ItemDragging?.Invoke(this, new ItemDraggingEventArgs { Action = DragAction.Drop, OldIndex = dragged, NewIndex = index });
                    };
                    row.GestureRecognizers.Add(drag);
                    row.GestureRecognizers.Add(drop);
                }
                rows.Children.Add(row);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();
    }

    /// <summary>The container of one row; it calls OnItemAppearing when the list adds it.</summary>
    public class ListViewItem : Grid
    {
        protected virtual void OnItemAppearing()
        {
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null)
                OnItemAppearing();
        }

        internal void UpdateSize() => InvalidateMeasure();
    }

    /// <summary>Makes the row containers of a list.</summary>
    public class ItemGenerator
    {
        public ItemGenerator(SfListView listView)
        {
        }

        protected virtual ListViewItem OnCreateListViewItem(int itemIndex, ItemType type, object data = null) => new ListViewItem();

        internal ListViewItem CreateListViewItem(int itemIndex, ItemType type, object data) => OnCreateListViewItem(itemIndex, type, data);
    }

    /// <summary>Holds the view a row shows as its drag handle.</summary>
    public class DragIndicatorView : ContentView
    {
        /// <summary>The list whose row this handle drags.</summary>
        public SfListView ListView { get; set; }
    }
}
