/*
 * Builds the page's tab-strip and stock-quote item views in code instead of XAML. Each tab label
 * binds to its item's Title and TitleColor. Each quote cell is a two-row black grid with the title
 * above a colour-coded quote, and a tap on it goes to StockQuote_Clicked. All sizes, fonts and the
 * converter are looked up through GetStaticResource.
 */
using System.Net.Http;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms.Xaml;
using Prism.Services;
using Toolbox.Controls;


namespace PelbeNia.Views
{
    public partial class Page_2_1_1 : BasePage
    {
        /// <summary>
        /// One title per index tab; a tap runs the view model's TabCommand with that tab.
        /// </summary>
        private object LoadTabItemTemplate()
        {
            var titleLabel = new Label
            {
                FontSize = (double)GetStaticResource("fontSizeMedium"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(Label.TextColorProperty, "TitleColor");
            var tapGesture = new TapGestureRecognizer();
            // The binding source is the page rather than the tab item, so the command is read from
            // the page's BindingContext (the view model) even though the label's own context is
            // the item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TabCommand", source: this));
            // A path of "." passes the tab item itself as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            titleLabel.GestureRecognizers.Add(tapGesture);
            return titleLabel;
        }

        private object LoadQuoteItemTemplate()
        {
            // A new DataTemplate is built and expanded on every call, so each call returns a
            // fresh, separate grid.
            return CreateQuoteItemTemplate().CreateContent();
        }

        private DataTemplate CreateQuoteItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var quoteGrid = new Grid
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = (double)GetStaticResource("spaceSizeMediumX3"),
                    VerticalOptions = LayoutOptions.Center
                };
                quoteGrid.SetBinding(BindableObject.BindingContextProperty, ".");
                // The two equal star rows split the height in half. The title sits at the bottom
                // of the top row and the quote at the top of the bottom row, so they meet at the
                // centre.
                quoteGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                quoteGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += StockQuote_Clicked;
                quoteGrid.GestureRecognizers.Add(tapGesture);

                // The highlight is added first, so the labels added later draw over it. It spans
                // both rows and starts hidden.
                var highlightView = new ContentView();
                Grid.SetRowSpan(highlightView, 2);
                highlightView.Padding = new Thickness((double)GetStaticResource("spaceSizeMicroX0Point5"));
                highlightView.IsVisible = false;
                highlightView.Content = new EnhancedButton
                {
                    BorderRadius = 8,
                    BackgroundColor = Color.Gray,
                    BorderColor = Color.Green,
                    Opacity = 0.5
                };
                quoteGrid.Children.Add(highlightView);

                var titleLabel = new Label
                {
                    FontSize = (double)GetStaticResource("fontSizeMicro"),
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End
                };
                // Bindings are case-sensitive, so the item must expose lower-case "title" and
                // "quote" properties.
                titleLabel.SetBinding(Label.TextProperty, "title");
                Grid.SetRow(titleLabel, 0);
                quoteGrid.Children.Add(titleLabel);

                var quoteLabel = new Label
                {
                    FontSize = (double)GetStaticResource("fontSizeMicro"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                quoteLabel.SetBinding(Label.TextProperty, "quote");
                // The quote's colour comes from the same quote value through the numericToColor
                // converter. The title stays fixed white.
                quoteLabel.SetBinding(Label.TextColorProperty, new Binding("quote", converter: (IValueConverter)GetStaticResource("numericToColor")));
                Grid.SetRow(quoteLabel, 1);
                quoteGrid.Children.Add(quoteLabel);

                return quoteGrid;
            });
        }

        private object GetStaticResource(string key)
        {
            object value;
            // Page-level resources override application ones with the same key. If the key is
            // missing from both, the application dictionary's indexer throws rather than returning
            // null.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
