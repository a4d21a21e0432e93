/*
 * Builds the page's view tree in code: a navigation bar row, a two-tab header over a background
 * image, and a scrolling strategy list that shares its row with an empty-state label. The tab
 * highlights bind to a boolean ViewType, so the second tab lights when it is true and the first,
 * through a reversing converter, when it is false. LoadStrategyItem builds each list row.
 * Resources are looked up through FindResource.
 */
using System;
using PelbeNia.ViewModels;
using Prism.Navigation;
using Toolbox;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using System.Globalization;
using CarouselView.FormsPlugin.Abstractions;
using Toolbox.Controls;
using IServiceProvider = System.IServiceProvider;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using View = Xamarin.Forms.View;

namespace PelbeNia.Views
{
    public partial class Page_13_2_1 : global::PelbeNia.Views.BasePage
    {
        /// <summary>
        /// Set in InitializeComponent so that rows built later can reach the page's BindingContext.
        /// </summary>
        private Page_13_2_1 root;

        public Page_13_2_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view tree in code; both tabs share ViewTypeCommand, each passing the ViewType
        /// it selects.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null)
                StyleId = "root";
            root = this;

            var baseContent = new Grid { RowSpacing = 0 };
            baseContent.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(FindResource("spaceSizeLargeX2")) });
            baseContent.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(FindResource("spaceSizeLargeX2")) });
            baseContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var navigationBar = new NavigationBar();
            navigationBar.SetValue(Grid.RowProperty, 0);
            navigationBar.SetBinding(NavigationBar.BackCommandProperty, new Binding("BackCommand"));
            baseContent.Children.Add(navigationBar);

            var background = new Image { Aspect = Aspect.AspectFill, Source = "bg_main_1" };
            background.SetValue(Grid.RowProperty, 1);
            background.SetValue(Grid.RowSpanProperty, 2);
            baseContent.Children.Add(background);

            var tabGrid = new Grid();
            tabGrid.SetValue(Grid.RowProperty, 1);
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var longTabBackground = new Label { BackgroundColor = new Color(1, 1, 1, 0.2), HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill };
            longTabBackground.SetValue(Grid.ColumnProperty, 0);
            longTabBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)FindResource("booleanToReverse")));
            tabGrid.Children.Add(longTabBackground);

            var shortTabBackground = new Label { BackgroundColor = new Color(1, 1, 1, 0.2), HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill };
            shortTabBackground.SetValue(Grid.ColumnProperty, 1);
            shortTabBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(shortTabBackground);

            var longTabLabel = new Label { Text = "多", TextColor = Color.White, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            longTabLabel.SetValue(Grid.ColumnProperty, 0);
            longTabLabel.FontSize = (double)FindResource("fontSizeMedium");
            var longTabTap = new TapGestureRecognizer();
            longTabTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            longTabTap.CommandParameter = false;
            longTabLabel.GestureRecognizers.Add(longTabTap);
            tabGrid.Children.Add(longTabLabel);

            var shortTabLabel = new Label { Text = "空", TextColor = Color.White, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            shortTabLabel.SetValue(Grid.ColumnProperty, 1);
            shortTabLabel.FontSize = (double)FindResource("fontSizeMedium");
            var shortTabTap = new TapGestureRecognizer();
            shortTabTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            shortTabTap.CommandParameter = true;
            shortTabLabel.GestureRecognizers.Add(shortTabTap);
            tabGrid.Children.Add(shortTabLabel);

            var longTabIndicator = new Label { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.End };
            longTabIndicator.SetValue(Grid.ColumnProperty, 0);
            longTabIndicator.BackgroundColor = (Color)FindResource("colorMain");
            longTabIndicator.HeightRequest = (double)FindResource("spaceSizeMicroX0Point5");
            longTabIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)FindResource("booleanToReverse")));
            tabGrid.Children.Add(longTabIndicator);

            var shortTabIndicator = new Label { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.End };
            shortTabIndicator.SetValue(Grid.ColumnProperty, 1);
            shortTabIndicator.BackgroundColor = (Color)FindResource("colorMain");
            shortTabIndicator.HeightRequest = (double)FindResource("spaceSizeMicroX0Point5");
            shortTabIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(shortTabIndicator);

            baseContent.Children.Add(tabGrid);

            var strategyScroll = new ScrollView();
            strategyScroll.SetValue(Grid.RowProperty, 2);
            var strategyLayout = new global::Toolbox.Controls.EnhancedStackLayout();
            strategyLayout.SetBinding(global::Toolbox.Controls.EnhancedStackLayout.ItemsSourceProperty, new Binding("StrategyList"));
            strategyLayout.Spacing = (double)FindResource("spaceSizeSmall");
            strategyLayout.Padding = ToThickness(FindResource("spaceSizeSmall"));
            var strategyTemplate = new DataTemplate();
            ((IDataTemplate)strategyTemplate).LoadTemplate = new Func<object>(LoadStrategyItem);
            strategyLayout.SetValue(global::Toolbox.Controls.EnhancedStackLayout.ItemTemplateProperty, strategyTemplate);
            strategyScroll.Content = strategyLayout;
            baseContent.Children.Add(strategyScroll);

            var emptyLabel = new Label { Text = "沒有相關策略結果", TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            emptyLabel.SetValue(Grid.RowProperty, 2);
            emptyLabel.FontSize = (double)FindResource("fontSizeMedium");
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListEmpty"));
            baseContent.Children.Add(emptyLabel);

            SetValue(ContentPage.ContentProperty, baseContent);
        }

        /// <summary>
        /// A strategy's name over how many stocks it picks; a tap runs StrategyCommand with the
        /// strategy.
        /// </summary>
        private object LoadStrategyItem()
        {
            var itemGrid = new Grid { RowSpacing = 0 };
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions.Add(new RowDefinition());

            var nameLabel = new Label { FontSize = (double)FindResource("fontSizeMedium"), TextColor = Color.White };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            itemGrid.Children.Add(nameLabel);

            var matchLabel = new Label { FontSize = (double)FindResource("fontSizeMicro"), TextColor = Color.Silver };
            matchLabel.SetValue(Grid.RowProperty, 1);
            matchLabel.SetBinding(Label.TextProperty, new Binding("Match"));
            itemGrid.Children.Add(matchLabel);

            // Sits in the second row, aligned to its bottom, so it draws beneath the match label
            // as a divider.
            var separator = new BoxView { BackgroundColor = new Color(1, 1, 1, 0.2), HeightRequest = (double)FindResource("spaceSizeMicroX0Point5"), VerticalOptions = LayoutOptions.End };
            separator.SetValue(Grid.RowProperty, 1);
            itemGrid.Children.Add(separator);

            var tap = new TapGestureRecognizer();
            // A row's BindingContext is its strategy, so the command is reached through root;
            // binding "." passes the strategy itself as the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StrategyCommand", source: root));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemGrid.GestureRecognizers.Add(tap);
            return itemGrid;
        }

        private object FindResource(string key)
        {
            // Page resources win; otherwise the application dictionary is used, and its indexer
            // throws when the key is absent.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static GridLength ToGridLength(object value)
        {
            // Accepts a GridLength or a plain number, e.g. 40 becomes an absolute height of 40.
            return value is GridLength length ? length : new GridLength(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        private static Thickness ToThickness(object value)
        {
            // A number such as 8 becomes a uniform thickness of 8 on all four sides.
            return value is Thickness thickness ? thickness : new Thickness(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
    }
}
