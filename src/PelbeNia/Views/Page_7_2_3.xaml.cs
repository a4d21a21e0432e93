/*
 * Builds the whole page layout in code: a five-row grid holding a navigation bar, a title row with
 * the bound strategy name and an info button, a scrolling list of five condition sections, a match
 * summary and a stock data grid. Every binding resolves against the page's BindingContext. Taps on
 * the data grid reach the view model through a hidden button's bound command. Sizes come from
 * resources looked up by GetResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using EnhancedButton = Toolbox.Controls.EnhancedButton;
using DataGrid = Syncfusion.SfDataGrid.XForms;

namespace PelbeNia.Views
{
    public partial class Page_7_2_3 : BasePage
    {
        /// <summary>
        /// This button is never shown. It only carries the GridTappedCommand binding, so
        /// OnGridTapped can read a resolved command from it.
        /// </summary>
        private EnhancedButton gridBtn;

        public Page_7_2_3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows 0, 1 and 3 use a fixed resource height, row 2 takes its height from StrategyHeight,
        /// and row 4 takes the remaining space. A child added later to a cell draws over earlier
        /// ones, so each background is added before its content.
        /// </summary>
        private void InitializeComponent()
        {
            var rootGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(GetResource<double>("spaceSizeLargeX2")) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(GetResource<double>("spaceSizeLargeX2")) });
            var strategyRow = new RowDefinition();
            strategyRow.SetBinding(RowDefinition.HeightProperty, "StrategyHeight");
            rootGrid.RowDefinitions.Add(strategyRow);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(GetResource<double>("spaceSizeLargeX2")) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            gridBtn = new EnhancedButton { BackgroundColor = Color.Transparent, IsVisible = false };
            gridBtn.StyleId = "gridBtn";
            gridBtn.SetBinding(Button.CommandProperty, "GridTappedCommand");
            rootGrid.Children.Add(gridBtn);

            var navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            rootGrid.Children.Add(navigationBar);

            var background = new Image { Aspect = Aspect.AspectFill, Source = "bg_main_1" };
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 4);
            rootGrid.Children.Add(background);

            var conditionShade = new BoxView { BackgroundColor = Color.FromHex("#33775500") };
            Grid.SetRow(conditionShade, 2);
            rootGrid.Children.Add(conditionShade);

            var titleBackground = new EnhancedButton
            {
                BackgroundColor = Color.Maroon,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleBackground.SetValue(Button.BorderRadiusProperty, 0);
            Grid.SetRow(titleBackground, 1);
            rootGrid.Children.Add(titleBackground);

            var titleGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(titleGrid, 1);
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(GetResource<double>("spaceSizeLargeX2")) });
            titleGrid.Padding = new Thickness(GetResource<double>("spaceSizeMicro"), 0, 0, 0);

            var strategyName = new MarqueeLabel
            {
                FontSize = GetResource<double>("fontSizeMedium"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            strategyName.SetBinding(MarqueeLabel.TextProperty, "StrategyName");
            Grid.SetColumn(strategyName, 0);
            titleGrid.Children.Add(strategyName);

            var infoButton = new EnhancedButton { BackgroundColor = Color.Transparent };
            infoButton.SetBinding(Button.CommandProperty, "InfoCommand");
            Grid.SetColumn(infoButton, 1);
            titleGrid.Children.Add(infoButton);

            var infoIcon = new Image
            {
                Aspect = Aspect.AspectFit,
                InputTransparent = true,
                Margin = new Thickness(GetResource<double>("fontSizeMicroX0Point7")),
                Source = "icon_tit_info"
            };
            Grid.SetColumn(infoIcon, 1);
            titleGrid.Children.Add(infoIcon);
            rootGrid.Children.Add(titleGrid);

            var conditionBackground = new BoxView { BackgroundColor = Color.FromHex("#440F1E") };
            Grid.SetRow(conditionBackground, 2);
            rootGrid.Children.Add(conditionBackground);

            var conditionScroll = new ScrollView { Orientation = ScrollOrientation.Vertical };
            Grid.SetRow(conditionScroll, 2);
            var spaceMicro = GetResource<double>("spaceSizeMicro");
            var conditionStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10d,
                Padding = new Thickness(spaceMicro, spaceMicro, spaceMicro, 0)
            };
            conditionStack.Children.Add(CreateSectionLabel("基本面", "BasicVisible"));
            conditionStack.Children.Add(CreateOptionCheckBox("Basics", "BasicVisible"));
            conditionStack.Children.Add(CreateSeparator("BasicVisible"));
            conditionStack.Children.Add(CreateSectionLabel("籌碼面", "ChipVisible"));
            conditionStack.Children.Add(CreateOptionCheckBox("Chips", "ChipVisible"));
            conditionStack.Children.Add(CreateSeparator("ChipVisible"));
            conditionStack.Children.Add(CreateSectionLabel("技術面", "TechVisible"));
            conditionStack.Children.Add(CreateOptionCheckBox("Techs", "TechVisible"));
            conditionStack.Children.Add(CreateSeparator("TechVisible"));
            conditionStack.Children.Add(CreateSectionLabel("市場面", "MarketVisible"));
            conditionStack.Children.Add(CreateOptionCheckBox("Market", "MarketVisible"));
            conditionStack.Children.Add(CreateSeparator("MarketVisible"));
            conditionStack.Children.Add(CreateSectionLabel("財務面", "FinanceVisible"));
            conditionStack.Children.Add(CreateOptionCheckBox("Finance", "FinanceVisible"));
            conditionStack.Children.Add(CreateSeparator("FinanceVisible"));
            conditionScroll.Content = conditionStack;
            rootGrid.Children.Add(conditionScroll);

            var matchShade = new BoxView { BackgroundColor = Color.FromHex("#33FFDD99") };
            Grid.SetRow(matchShade, 3);
            rootGrid.Children.Add(matchShade);

            var spaceMicroHalf = GetResource<double>("spaceSizeMicroX0Point5");
            var matchGrid = new Grid { Padding = new Thickness(spaceMicroHalf, 0, spaceMicroHalf, 0) };
            Grid.SetRow(matchGrid, 3);
            var matchLabel = new Label
            {
                FontSize = GetResource<double>("fontSizeMedium"),
                TextColor = Color.FromHex("#FFB660"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            matchLabel.SetBinding(Label.TextProperty, "Match");
            matchGrid.Children.Add(matchLabel);
            var noticeLabel = new Label
            {
                FontSize = GetResource<double>("fontSizeMicro"),
                Text = "**選股結果非即時報價",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            matchGrid.Children.Add(noticeLabel);
            rootGrid.Children.Add(matchGrid);

            var stockGrid = new DataGrid.SfDataGrid
            {
                AutoGenerateColumns = false,
                BackgroundColor = Color.Transparent,
                ColumnSizer = DataGrid.ColumnSizer.Star
            };
            stockGrid.SetBinding(DataGrid.SfDataGrid.ItemsSourceProperty, "StockList");
            stockGrid.GridTapped += OnGridTapped;
            stockGrid.GridStyle = GetResource<DataGrid.DataGridStyle>("customGridStyle01");
            stockGrid.VerticalOverScrollMode = DataGrid.VerticalOverScrollMode.None;
            Grid.SetRow(stockGrid, 4);
            stockGrid.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(spaceMicroHalf, 0, spaceMicroHalf, 0));

            var nameColumn = new DataGrid.GridTemplateColumn { CellTextSize = GetResource<double>("fontSizeSmall"), MappingName = "股名" };
            nameColumn.HeaderTemplate = StockNameHeaderTemplate;
            nameColumn.CellTemplate = StockNameCellTemplate;
            stockGrid.Columns.Add(nameColumn);

            var tradeColumn = new DataGrid.GridTemplateColumn { CellTextSize = GetResource<double>("fontSizeSmall"), MappingName = "成交" };
            tradeColumn.HeaderTemplate = DealHeaderTemplate;
            tradeColumn.CellTemplate = DealCellTemplate;
            stockGrid.Columns.Add(tradeColumn);

            var changeColumn = new DataGrid.GridTemplateColumn { CellTextSize = GetResource<double>("fontSizeSmall"), MappingName = "漲跌" };
            changeColumn.HeaderTemplate = ChangeHeaderTemplate;
            changeColumn.CellTemplate = ChangeCellTemplate;
            stockGrid.Columns.Add(changeColumn);

            var volumeColumn = new DataGrid.GridTemplateColumn { CellTextSize = GetResource<double>("fontSizeSmall"), MappingName = "總量" };
            volumeColumn.HeaderTemplate = VolumeHeaderTemplate;
            volumeColumn.CellTemplate = VolumeCellTemplate;
            stockGrid.Columns.Add(volumeColumn);

            rootGrid.Children.Add(stockGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// The header row carries no data, so only a stock row runs the grid command.
        /// </summary>
        private void OnGridTapped(object sender, DataGrid.GridTappedEventArgs e)
        {
            // Command stays null until the BindingContext supplies GridTappedCommand. The tapped
            // row object is passed to both CanExecute and Execute.
            if (e.RowData != null && gridBtn.Command != null && gridBtn.Command.CanExecute(e.RowData))
                gridBtn.Command.Execute(e.RowData);
        }

        private Label CreateSectionLabel(string text, string visiblePath)
        {
            var label = new Label
            {
                FontSize = GetResource<double>("fontSizeMedium"),
                FontAttributes = FontAttributes.Bold,
                Text = text,
                TextColor = Color.White
            };
            // A section's label, options and separator bind to the same flag, so the whole section
            // shows or hides together.
            label.SetBinding(IsVisibleProperty, visiblePath);
            return label;
        }

        private OptionCheckBox CreateOptionCheckBox(string itemsPath, string visiblePath)
        {
            var checkBox = new OptionCheckBox();
            // Every section binds these same command names; only the items path and the visibility
            // path differ between sections.
            checkBox.SetBinding(OptionCheckBox.CheckBoxCommandProperty, "CheckBoxBasicCommand");
            checkBox.SetBinding(OptionCheckBox.ConditionCommandProperty, "ConditionBasicCommand");
            checkBox.CheckBoxSize = GetResource<double>("fontSizeMicroX2");
            checkBox.SetValue(OptionCheckBox.CheckBoxBackgroundColorProperty, Color.White);
            checkBox.SetValue(OptionCheckBox.CheckBoxBorderColorProperty, Color.White);
            checkBox.SetValue(OptionCheckBox.CheckBoxHookColorProperty, Color.Black);
            checkBox.SetValue(OptionCheckBox.ConditionBoxRadiusProperty, 5);
            checkBox.SetValue(OptionCheckBox.ConditionBorderColorProperty, Color.White);
            checkBox.SetValue(OptionCheckBox.ConditionBackgroundColorProperty, Color.White);
            checkBox.SetValue(OptionCheckBox.ConditionColorProperty, Color.FromHex("#B50134"));
            checkBox.ConditionBoxSize = GetResource<double>("fontSizeMediumX2");
            checkBox.ConditionFontSize = GetResource<double>("fontSizeSmall");
            checkBox.FontSize = GetResource<double>("fontSizeMedium");
            checkBox.SetValue(OptionCheckBox.FontColorProperty, Color.White);
            checkBox.SetValue(OptionCheckBox.FixConditionModeProperty, true);
            checkBox.SetValue(OptionCheckBox.ModeProperty, OptionCheckBox.ECheckBox.Spot);
            checkBox.SetBinding(OptionCheckBox.ItemsSourceProperty, itemsPath);
            checkBox.SetBinding(IsVisibleProperty, visiblePath);
            checkBox.SetValue(OptionCheckBox.WrapModeProperty, true);
            checkBox.SetBinding(OptionCheckBox.WrapWidthProperty, "CheckBoxWidth");
            return checkBox;
        }

        private EnhancedButton CreateSeparator(string visiblePath)
        {
            var separator = new EnhancedButton { BackgroundColor = Color.Silver, HeightRequest = 1d };
            separator.SetBinding(IsVisibleProperty, visiblePath);
            return separator;
        }

        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            // Falls back to the application resources when the page has no such key. A key missing
            // there too throws, and a value of another type, such as an int requested as double,
            // fails the cast.
            return (T)Application.Current.Resources[key];
        }
    }
}
