/*
 * Builds the row template for a stock list, where each cell is a black grid holding a bar bound to
 * open, high, low and close values, name and price labels, and a bottom row of three tap targets.
 * Row content binds to the list item, while commands and spacing bind through the page itself to
 * its BindingContext, so taps run page-level commands with the row item as the parameter. Fonts,
 * widths and converters are looked up by key each time a cell is created, first in the page's
 * resources and then in the application's.
 */
using FFImageLoading.Forms;
using Prism.Navigation;
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class Page_12_2_8 : BasePage
    {
        private static readonly Color ActionTextColor = Color.FromHex("#4DD7F5");

        private DataTemplate CreateStockItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var grid = new Grid { BackgroundColor = Color.Black };
                // Margin and padding are the view model's BasicSpace value run through converters
                // found by key, with the given strings as converter parameters.
                grid.SetBinding(View.MarginProperty, CreateSpaceBinding("convertSize", "5"));
                grid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, CreateSpaceBinding("convertPadding", "5 5 5 5"));
                // The first column has a fixed width for the bar, and the second takes all
                // remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)GetResource("spaceSizeMicro")) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // All three rows get their height from the same BasicSpace converter with
                // parameter "28". Rows 0 and 1 hold the bar and text, and row 2 holds the actions.
                for (int row = 0; row < 3; row++)
                {
                    var rowDefinition = new RowDefinition();
                    rowDefinition.SetBinding(RowDefinition.HeightProperty, CreateSpaceBinding("convertSize", "28"));
                    grid.RowDefinitions.Add(rowDefinition);
                }
                // A tap on the row outside the action controls runs StockCommand. The action
                // labels and images carry their own recognizers.
                AddTapCommand(grid, "BindingContext.StockCommand");

                var bar = new KBar
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetRow(bar, 0);
                // Spanning rows 0 and 1 in the narrow column places the bar beside both the name
                // and the price line.
                Grid.SetRowSpan(bar, 2);
                Grid.SetColumn(bar, 0);
                // priceColor is shared by the bar and both price labels, so they always show the
                // same color.
                bar.SetBinding(KBar.BarColorProperty, new Binding("priceColor"));
                bar.SetBinding(KBar.OpenProperty, new Binding("Open"));
                bar.SetBinding(KBar.HighProperty, new Binding("High"));
                bar.SetBinding(KBar.LowProperty, new Binding("Low"));
                bar.SetBinding(KBar.CloseProperty, new Binding("Close"));
                grid.Children.Add(bar);

                var nameLabel = new Label
                {
                    FontSize = (double)GetResource("fontSizeMedium"),
                    TextColor = Color.White
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("stockName"));
                grid.Children.Add(nameLabel);

                var priceLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(priceLayout, 1);
                Grid.SetColumn(priceLayout, 1);

                var priceLabel = new Label { FontSize = (double)GetResource("fontSizeMedium") };
                priceLabel.SetBinding(Label.TextProperty, new Binding("priceFormate"));
                priceLabel.SetBinding(Label.TextColorProperty, new Binding("priceColor"));
                priceLayout.Children.Add(priceLabel);

                var quoteLabel = new Label { FontSize = (double)GetResource("fontSizeSmall") };
                quoteLabel.SetBinding(Label.TextProperty, new Binding("quote"));
                quoteLabel.SetBinding(Label.TextColorProperty, new Binding("priceColor"));
                priceLayout.Children.Add(quoteLabel);

                grid.Children.Add(priceLayout);

                // The six columns alternate between a star-width label and a fixed-width icon.
                // With end-aligned label text, each caption sits against its icon.
                var actionGrid = new Grid();
                Grid.SetRow(actionGrid, 2);
                // The action row spans both outer columns, so it is not indented by the bar
                // column.
                Grid.SetColumnSpan(actionGrid, 2);
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)GetResource("spaceSizeLarge")) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)GetResource("spaceSizeLarge")) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)GetResource("spaceSizeLarge")) });

                // Each label and its image bind to the same command, so a tap on either runs it.
                actionGrid.Children.Add(CreateActionLabel("查看資訊", 0, "BindingContext.StockInfoCommand"));
                actionGrid.Children.Add(CreateActionImage("icon_stock_info", 1, "BindingContext.StockInfoCommand"));
                actionGrid.Children.Add(CreateActionLabel("個股下單", 2, "BindingContext.StockOrderCommand"));
                actionGrid.Children.Add(CreateActionImage("icon_stock_order", 3, "BindingContext.StockOrderCommand"));
                actionGrid.Children.Add(CreateActionLabel("加入自選", 4, "BindingContext.AddStockCommand"));
                actionGrid.Children.Add(CreateActionImage("icon_stock_select", 5, "BindingContext.AddStockCommand"));

                grid.Children.Add(actionGrid);

                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// The column argument must match the six-column layout of actionGrid.
        /// </summary>
        private Label CreateActionLabel(string text, int column, string commandPath)
        {
            var label = new Label
            {
                Text = text,
                TextColor = ActionTextColor,
                FontSize = (double)GetResource("fontSizeSmall"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, column);
            AddTapCommand(label, commandPath);
            return label;
        }

        private CachedImage CreateActionImage(string source, int column, string commandPath)
        {
            var image = new CachedImage
            {
                Source = source,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(image, column);
            AddTapCommand(image, commandPath);
            return image;
        }

        /// <summary>
        /// Binding with source: this resolves the "BindingContext.X" path against the page's view
        /// model and not the row item. The "." parameter passes the cell's own binding context,
        /// which is the row item.
        /// </summary>
        private void AddTapCommand(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// The converter resource is cast to IValueConverter, so a resource of another type throws
        /// when a cell is built.
        /// </summary>
        private Binding CreateSpaceBinding(string converterKey, string parameter)
        {
            return new Binding("BindingContext.BasicSpace",
                converter: (IValueConverter)GetResource(converterKey),
                converterParameter: parameter,
                source: this);
        }

        /// <summary>
        /// Page resources take precedence. A key missing from both dictionaries makes the
        /// application indexer throw, and callers unbox the result to double, so a non-double value
        /// also throws.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
