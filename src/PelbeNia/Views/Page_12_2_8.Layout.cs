/*
 * Builds the strategy page in code. It has three rows: a navigation bar bound to BackCommand, a
 * two-tab header over a background image, and a scrolling strategy list whose rows come from
 * CreateDetailCellTemplate. The ViewType flag decides which tab looks selected: false selects the
 * first column and true the second. Tapping a tab sends its own value through ViewTypeCommand.
 */
using System;
using Xamarin.Forms;
using Prism.Navigation;
using Newtonsoft.Json.Linq;
using Toolbox.Controls;

namespace PelbeNia.Views
{
    public partial class Page_12_2_8 : BasePage
    {
        private Page_12_2_8 root;

        /// <summary>
        /// Both tabs bind the same ViewTypeCommand, each with the ViewType of its column, and each
        /// shade and underline shows only when ViewType matches its column.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;

            var mainGrid = new Grid { RowSpacing = 0d };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = (double)FindResource("spaceSizeLargeX2") });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = (double)FindResource("spaceSizeLargeX2") });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.SetBinding(NavigationBar.BackCommandProperty, new Binding("BackCommand"));
            mainGrid.Children.Add(navigationBar);

            var background = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "bg_main_1"
            };
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 2);
            mainGrid.Children.Add(background);

            var tabGrid = new Grid();
            Grid.SetRow(tabGrid, 1);
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var triggeredShade = new Label
            {
                BackgroundColor = new Color(1d, 1d, 1d, 0.2),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(triggeredShade, 0);
            triggeredShade.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)FindResource("booleanToReverse")));
            tabGrid.Children.Add(triggeredShade);

            var cloudShade = new Label
            {
                BackgroundColor = new Color(1d, 1d, 1d, 0.2),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(cloudShade, 1);
            cloudShade.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(cloudShade);

            var triggeredTab = new Label
            {
                FontSize = (double)FindResource("fontSizeMedium"),
                Text = "觸發個股清單",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(triggeredTab, 0);
            var triggeredTap = new TapGestureRecognizer();
            triggeredTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            triggeredTap.CommandParameter = false;
            triggeredTab.GestureRecognizers.Add(triggeredTap);
            tabGrid.Children.Add(triggeredTab);

            var cloudTab = new Label
            {
                FontSize = (double)FindResource("fontSizeMedium"),
                Text = "雲端策略清單",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(cloudTab, 1);
            var cloudTap = new TapGestureRecognizer();
            cloudTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewTypeCommand"));
            cloudTap.CommandParameter = true;
            cloudTab.GestureRecognizers.Add(cloudTap);
            tabGrid.Children.Add(cloudTab);

            var triggeredUnderline = new Label
            {
                BackgroundColor = (Color)FindResource("colorMain"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = (double)FindResource("spaceSizeMicroX0Point5")
            };
            Grid.SetColumn(triggeredUnderline, 0);
            triggeredUnderline.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType", converter: (IValueConverter)FindResource("booleanToReverse")));
            tabGrid.Children.Add(triggeredUnderline);

            var cloudUnderline = new Label
            {
                BackgroundColor = (Color)FindResource("colorMain"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = (double)FindResource("spaceSizeMicroX0Point5")
            };
            Grid.SetColumn(cloudUnderline, 1);
            cloudUnderline.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewType"));
            tabGrid.Children.Add(cloudUnderline);

            mainGrid.Children.Add(tabGrid);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 2);

            var strategyStack = new EnhancedStackLayout();
            strategyStack.SetBinding(EnhancedStackLayout.ItemsSourceProperty, new Binding("StrategyList"));
            strategyStack.Spacing = (double)FindResource("spaceSizeSmall");
            strategyStack.Padding = (double)FindResource("spaceSizeSmall");
            strategyStack.SetValue(EnhancedStackLayout.ItemTemplateProperty, CreateDetailCellTemplate());

            scrollView.Content = strategyStack;
            mainGrid.Children.Add(scrollView);

            Content = mainGrid;
        }

        private object FindResource(string key)
        {
            // Page-level resources take precedence; a key missing from both dictionaries makes the
            // application lookup throw, so every key used here must exist in one of them.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
                      
            Navigation.PushModalAsync(new Page_12_2_7());

        }

        private async void TapGestureRecognizer4_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Page_12_2_7());
        }
    }
}
