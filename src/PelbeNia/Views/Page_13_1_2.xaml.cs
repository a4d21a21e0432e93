/*
 * Builds the page in code: a navigation bar, two tabs that send a ViewType through
 * ViewTypeCommand, a scrolling list bound to StrategyList, and an empty-state label bound to
 * IsListEmpty.
 */
using Toolbox.Controls;
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class Page_13_1_2 : BasePage
    {
        private Page_13_1_2 root;

        public Page_13_1_2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Long-tab shade and marker show when ViewType is false; short-tab ones when true; both
        /// tabs fire the same ViewTypeCommand, each with the ViewType it selects.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            if (StyleId == null)
                StyleId = "root";

            var layout = new Grid();
            layout.SetValue(Grid.RowSpacingProperty, 0.0);
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)GetStaticResource("spaceSizeLargeX2")) });
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)GetStaticResource("spaceSizeLargeX2")) });
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var navigationBar = new NavigationBar();
            navigationBar.SetValue(Grid.RowProperty, 0);
            navigationBar.SetBinding(NavigationBar.BackCommandProperty, new Binding("BackCommand"));
            layout.Children.Add(navigationBar);

            var background = new Image();
            background.SetValue(Grid.RowProperty, 1);
            background.SetValue(Grid.RowSpanProperty, 2);
            background.Aspect = Aspect.AspectFill;
            background.Source = ImageSource.FromFile("bg_main_1");
            layout.Children.Add(background);

            var tabGrid = new Grid();
            tabGrid.SetValue(Grid.RowProperty, 1);
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var longShade = new Label();
            longShade.SetValue(Grid.ColumnProperty, 0);
            longShade.BackgroundColor = new Color(1, 1, 1, 0.2);
            longShade.HorizontalOptions = LayoutOptions.Fill;
            longShade.VerticalOptions = LayoutOptions.Fill;
            longShade.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)GetStaticResource("booleanToReverse")));
            tabGrid.Children.Add(longShade);

            var shortShade = new Label();
            shortShade.SetValue(Grid.ColumnProperty, 1);
            shortShade.BackgroundColor = new Color(1, 1, 1, 0.2);
            shortShade.HorizontalOptions = LayoutOptions.Fill;
            shortShade.VerticalOptions = LayoutOptions.Fill;
            shortShade.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(shortShade);

            var longLabel = new Label();
            longLabel.SetValue(Grid.ColumnProperty, 0);
            longLabel.FontSize = (double)GetStaticResource("fontSizeMedium");
            longLabel.Text = "多";
            longLabel.TextColor = Color.White;
            longLabel.HorizontalOptions = LayoutOptions.Fill;
            longLabel.VerticalOptions = LayoutOptions.Fill;
            longLabel.HorizontalTextAlignment = TextAlignment.Center;
            longLabel.VerticalTextAlignment = TextAlignment.Center;
            var longTap = new TapGestureRecognizer();
            longTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            longTap.CommandParameter = false;
            longLabel.GestureRecognizers.Add(longTap);
            tabGrid.Children.Add(longLabel);

            var shortLabel = new Label();
            shortLabel.SetValue(Grid.ColumnProperty, 1);
            shortLabel.FontSize = (double)GetStaticResource("fontSizeMedium");
            shortLabel.Text = "空";
            shortLabel.TextColor = Color.White;
            shortLabel.HorizontalOptions = LayoutOptions.Fill;
            shortLabel.VerticalOptions = LayoutOptions.Fill;
            shortLabel.HorizontalTextAlignment = TextAlignment.Center;
            shortLabel.VerticalTextAlignment = TextAlignment.Center;
            var shortTap = new TapGestureRecognizer();
            shortTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            shortTap.CommandParameter = true;
            shortLabel.GestureRecognizers.Add(shortTap);
            tabGrid.Children.Add(shortLabel);

            var longMarker = new BoxView();
            longMarker.SetValue(Grid.ColumnProperty, 0);
            longMarker.BackgroundColor = (Color)GetStaticResource("colorMain");
            longMarker.HorizontalOptions = LayoutOptions.Fill;
            longMarker.VerticalOptions = LayoutOptions.End;
            longMarker.HeightRequest = (double)GetStaticResource("spaceSizeMicroX0Point5");
            longMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)GetStaticResource("booleanToReverse")));
            tabGrid.Children.Add(longMarker);

            var shortMarker = new BoxView();
            shortMarker.SetValue(Grid.ColumnProperty, 1);
            shortMarker.BackgroundColor = (Color)GetStaticResource("colorMain");
            shortMarker.HorizontalOptions = LayoutOptions.Fill;
            shortMarker.VerticalOptions = LayoutOptions.End;
            shortMarker.HeightRequest = (double)GetStaticResource("spaceSizeMicroX0Point5");
            shortMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(shortMarker);

            layout.Children.Add(tabGrid);

            var scrollView = new ScrollView();
            scrollView.SetValue(Grid.RowProperty, 2);

            var strategyLayout = new EnhancedStackLayout();
            strategyLayout.SetBinding(EnhancedStackLayout.ItemsSourceProperty, new Binding("StrategyList"));
            strategyLayout.Spacing = (double)GetStaticResource("spaceSizeSmall");
            strategyLayout.Padding = (double)GetStaticResource("spaceSizeSmall");

            var strategyTemplate = new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                itemGrid.SetValue(Grid.ColumnProperty, 0);
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition());

                var contentGrid = new Grid();
                contentGrid.SetValue(Grid.ColumnProperty, 0);
                contentGrid.RowDefinitions.Add(new RowDefinition());
                contentGrid.RowDefinitions.Add(new RowDefinition());
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition());
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var nameLabel = new Label();
                nameLabel.SetValue(Grid.ColumnSpanProperty, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.FontSize = 17.0;
                contentGrid.Children.Add(nameLabel);

                var endDateLabel = new Label();
                endDateLabel.SetValue(Grid.RowProperty, 1);
                endDateLabel.SetBinding(Label.TextProperty, new Binding("EndYMD"));
                endDateLabel.FontSize = 10.0;
                contentGrid.Children.Add(endDateLabel);

                var collectingButton = new CollectingButton();
                collectingButton.SetValue(Grid.ColumnProperty, 1);
                collectingButton.SetValue(Grid.RowSpanProperty, 2);
                collectingButton.SetBinding(CollectingButton.BindingContextIDProperty, new Binding("ID"));
                collectingButton.SetBinding(CollectingButton.IsCollectedProperty, new Binding("IsCollected"));
                contentGrid.Children.Add(collectingButton);

                var separator = new BoxView();
                separator.SetValue(Grid.ColumnProperty, 0);
                separator.SetValue(Grid.ColumnSpanProperty, 2);
                separator.BackgroundColor = new Color(1, 1, 1, 0.2);
                separator.HorizontalOptions = LayoutOptions.Fill;
                separator.VerticalOptions = LayoutOptions.End;
                separator.HeightRequest = (double)GetStaticResource("spaceSizeMicroX0Point5");
                contentGrid.Children.Add(separator);

                itemGrid.Children.Add(contentGrid);
                return itemGrid;
            });
            strategyLayout.SetValue(EnhancedStackLayout.ItemTemplateProperty, strategyTemplate);

            scrollView.Content = strategyLayout;
            layout.Children.Add(scrollView);

            var emptyLabel = new Label();
            emptyLabel.SetValue(Grid.RowProperty, 2);
            emptyLabel.FontSize = (double)GetStaticResource("fontSizeMedium");
            emptyLabel.Text = "沒有相關策略結果";
            emptyLabel.TextColor = Color.White;
            emptyLabel.HorizontalOptions = LayoutOptions.Center;
            emptyLabel.VerticalOptions = LayoutOptions.Center;
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListEmpty"));
            layout.Children.Add(emptyLabel);

            Content = layout;
        }

        /// <summary>
        /// Looks in the page's own Resources first, then in the application's, and returns null
        /// when neither holds the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
        }
    }
}
