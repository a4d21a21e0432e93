/*
 * Builds a stock index page entirely in code and binds it by path to a view model set as
 * BindingContext. The page holds a navigation bar, index tabs, an index summary, a row of quote
 * tiles and a chart area. The chart area stacks a price chart over a volume chart and lays a
 * transparent touch chart across both. Only that overlay raises TrackballCreated, whose handler
 * reads the touched point from the selected quote's ChartList and shows it in a floating note with
 * its own close mark. Every size and the colour converter come from FindResource, so those keys
 * must exist before the page is constructed.
 */
using AiForms.Effects;
using AiForms.Layouts;
using PelbeNia.ViewModels;
using System;
using System.Linq;
using FFImageLoading.Forms;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_2_1_1 : BasePage
    {
        private Page_2_1_1 root;
        /// <summary>
        /// Quote tile layout, five uniform columns, whose items come from Tab.QuoteList on the view
        /// model.
        /// </summary>
        private RepeatableWrapLayout warpOption;
        /// <summary>
        /// The x axes of the price, volume and touch charts, each assigned once by its Create
        /// method during construction.
        /// </summary>
        private DateTimeCategoryAxis chartPrimaryAxis;
        private DateTimeCategoryAxis chartPrimaryVolumeAxis;
        private DateTimeCategoryAxis chartPrimaryTouchAxis;
        /// <summary>
        /// Floating note box and its text label, filled and shown by SfChart_TrackballCreated and
        /// hidden by ChartNoteClose_Clicked or by that handler's catch.
        /// </summary>
        private Grid gridChartTrackBallInfo;
        private Label lblChartTrackballInfo;

        public Page_2_1_1()
        {
            // This calls the private InitializeComponent below rather than a XAML loader, so every
            // field is set once the constructor returns.
            InitializeComponent();

        }

        /// <summary>
        /// Looks in the page's own Resources first and falls back to the application dictionary, so
        /// a page key hides an application key of the same name. The cast needs the stored value to
        /// be exactly of type T; a double resource read as double works, an int would not.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Main grid rows are: 0 navigation bar, 1 index tabs, 2 summary, 3 quote tiles and 4
        /// charts, which take the remaining height. The background image spans rows 1 to 4 behind
        /// them. Children are added in drawing order, so the lock overlay, added last across rows 3
        /// and 4, covers tiles and charts while IsOpenIDExpire is true. Inside the chart grid, the
        /// touch chart, trackball note and loading indicator are added after the price and volume
        /// charts so they sit above them. Both summary colours come from IndexDiff through the
        /// numericToColor converter.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;

            var mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(FindResource<double>("spaceSizeLargeX2")) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(FindResource<double>("spaceSizeMicroX5")) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(FindResource<double>("spaceSizeLargeX6")) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(FindResource<double>("spaceSizeMediumX3")) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Navigation bar
            var navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            mainGrid.Children.Add(navigationBar);

            // Background
            var background = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "bg_main_1"
            };
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 4);
            mainGrid.Children.Add(background);

            // Index tabs
            var tabLayout = new RepeatableWrapLayout
            {
                Spacing = 0,
                UniformColumns = 2,
                Padding = new Thickness(
                    FindResource<double>("spaceSizeSmall"),
                    FindResource<double>("spaceSizeMicro"),
                    FindResource<double>("spaceSizeSmall"),
                    FindResource<double>("spaceSizeMicro")),
                ItemTemplate = new DataTemplate(LoadTabItemTemplate)
            };
            tabLayout.SetBinding(RepeatableWrapLayout.ItemsSourceProperty, "Tabs");
            Grid.SetRow(tabLayout, 1);
            mainGrid.Children.Add(tabLayout);

            // Index summary
            var numericToColor = FindResource<IValueConverter>("numericToColor");
            var stockInfo = new StockInfo { Padding = new Thickness(10) };
            stockInfo.SetBinding(StockInfo.TitleProperty, "IndexTitle");
            stockInfo.SetBinding(StockInfo.IndexProperty, "IndexValue");
            stockInfo.SetBinding(StockInfo.QuoteProperty, "IndexQuote");
            stockInfo.SetBinding(StockInfo.VolumeProperty, "Volume");
            stockInfo.SetBinding(StockInfo.HighestProperty, "Highest");
            stockInfo.SetBinding(StockInfo.LowestProperty, "Lowest");
            stockInfo.SetBinding(StockInfo.StartProperty, "StartPrice");
            stockInfo.SetBinding(StockInfo.EstimateProperty, "ETV");
            stockInfo.SetBinding(StockInfo.UpdateTimeProperty, "UpdateTime");
            stockInfo.SetBinding(StockInfo.IndexColorProperty, new Binding("IndexDiff", converter: numericToColor));
            stockInfo.SetBinding(StockInfo.QuoteColorProperty, new Binding("IndexDiff", converter: numericToColor));
            Grid.SetRow(stockInfo, 2);
            mainGrid.Children.Add(stockInfo);

            // Quote options
            warpOption = new RepeatableWrapLayout
            {
                Spacing = 0,
                UniformColumns = 5,
                ItemTemplate = new DataTemplate(LoadQuoteItemTemplate)
            };
            warpOption.SetBinding(RepeatableWrapLayout.ItemsSourceProperty, "Tab.QuoteList");
            Grid.SetRow(warpOption, 3);
            mainGrid.Children.Add(warpOption);

            // Charts
            var chartGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(
                    FindResource<double>("spaceSizeMicroX0Point5"),
                    0,
                    FindResource<double>("spaceSizeMicroX0Point5"),
                    0)
            };
            chartGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            chartGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Grid.SetRow(chartGrid, 4);

            chartGrid.Children.Add(CreatePriceChart());
            chartGrid.Children.Add(CreateVolumeChart());

            var estimateLabel = new Label
            {
                TextColor = Color.White,
                FontSize = FindResource<double>("fontSizeMicroX0Point5"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            estimateLabel.SetBinding(Label.TextProperty, "ChartEstimate");
            Grid.SetRow(estimateLabel, 0);
            chartGrid.Children.Add(estimateLabel);

            chartGrid.Children.Add(CreateTouchChart());
            chartGrid.Children.Add(CreateTrackballInfo());

            var loadingIndicator = new ActivityIndicator
            {
                Color = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsChartLoading");
            Grid.SetRowSpan(loadingIndicator, 2);
            chartGrid.Children.Add(loadingIndicator);

            mainGrid.Children.Add(chartGrid);

            // Lock overlay
            var lockGrid = new Grid
            {
                BackgroundColor = new Color(0, 0, 0, 0.4),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            lockGrid.SetBinding(VisualElement.IsVisibleProperty, "IsOpenIDExpire");
            lockGrid.RowDefinitions.Add(new RowDefinition());
            lockGrid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetRow(lockGrid, 3);
            Grid.SetRowSpan(lockGrid, 2);

            var lockImage = new CachedImage
            {
                Source = "icon_lock",
                HeightRequest = FindResource<double>("spaceSizeSmallX7"),
                WidthRequest = FindResource<double>("spaceSizeMicroX7"),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lockGrid.Children.Add(lockImage);
            mainGrid.Children.Add(lockGrid);

            Content = mainGrid;
        }

        /// <summary>
        /// Price chart in chart row 0. Its x axis is hidden, because the volume chart below shows
        /// the time labels.
        /// </summary>
        private SfChart CreatePriceChart()
        {
            var chart = new SfChart { BackgroundColor = Color.Black };
            Grid.SetRow(chart, 0);

            chart.ChartBehaviors.Add(new ChartTrackballBehavior
            {
                ShowLabel = false,
                ShowLine = true,
                LineStyle = new ChartLineStyle { StrokeColor = Color.White }
            });

            // The price, volume and touch charts all use Interval 1 in seconds and the same Time
            // path from ChartList, so their x positions correspond.
            chartPrimaryAxis = new DateTimeCategoryAxis
            {
                Interval = 1,
                IsVisible = false,
                IntervalType = DateTimeIntervalType.Seconds,
                ShowTrackballInfo = true,
                ShowMajorGridLines = false
            };
            chart.PrimaryAxis = chartPrimaryAxis;

            var secondaryAxis = new NumericalAxis
            {
                OpposedPosition = false,
                ShowMajorGridLines = true,
                TickPosition = AxisElementPosition.Inside,
                ShowMinorGridLines = false,
                MajorTickStyle = new ChartAxisTickStyle
                {
                    TickSize = 1,
                    StrokeColor = Color.Gray,
                    StrokeWidth = 1
                },
                LabelStyle = new ChartAxisLabelStyle
                {
                    TextColor = Color.FromHex("#DDDDDD"),
                    LabelsPosition = AxisElementPosition.Inside,
                    LabelFormat = "0"
                }
            };
            // The y range and step come from the view model, so the price chart does not scale
            // itself to its data.
            secondaryAxis.SetBinding(NumericalAxis.MaximumProperty, "ChartLineMaximum");
            secondaryAxis.SetBinding(NumericalAxis.MinimumProperty, "ChartLineMinimum");
            secondaryAxis.SetBinding(NumericalAxis.IntervalProperty, "ChartLineInterval");
            chart.SecondaryAxis = secondaryAxis;

            var priceSeries = new FastLineSeries
            {
                ShowTrackballInfo = true,
                Color = Color.Gray,
                XBindingPath = "Time",
                YBindingPath = "Price",
                StrokeWidth = 0.4
            };
            priceSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(priceSeries);

            // Second line drawn from PriceRef in the same colour. It is left out of trackball info
            // so the price series alone reports the touched point.
            var referenceSeries = new FastLineSeries
            {
                ShowTrackballInfo = false,
                Color = Color.Gray,
                XBindingPath = "Time",
                YBindingPath = "PriceRef",
                StrokeWidth = 0.5
            };
            referenceSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(referenceSeries);

            // The gradient runs from the bottom (0.5, 1) to the top (0.5, 0). Red sits at offset
            // 0, it is transparent at the midpoint and green at offset 1.
            var gradient = new ChartGradientColor
            {
                StartPoint = new Point(0.5, 1),
                EndPoint = new Point(0.5, 0)
            };
            gradient.GradientStops.Add(new ChartGradientStop { Offset = 0f, Color = Color.FromHex("#FF0000") });
            gradient.GradientStops.Add(new ChartGradientStop { Offset = 0.25f, Color = Color.FromHex("#FF0101") });
            gradient.GradientStops.Add(new ChartGradientStop { Offset = 0.5f, Color = Color.Transparent });
            gradient.GradientStops.Add(new ChartGradientStop { Offset = 0.75f, Color = Color.FromHex("#01FF01") });
            gradient.GradientStops.Add(new ChartGradientStop { Offset = 1f, Color = Color.FromHex("#00FF00") });

            var colorModel = new ChartColorModel { Palette = ChartColorPalette.TomotoSpectrum };
            colorModel.CustomGradientColors.Add(gradient);

            // Fills the band between PriceDOWN and PriceUP with the gradient above, applied
            // through the custom gradient list of the colour model.
            var rangeSeries = new RangeAreaSeries
            {
                ShowTrackballInfo = false,
                XBindingPath = "Time",
                High = "PriceUP",
                Low = "PriceDOWN",
                ColorModel = colorModel
            };
            rangeSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(rangeSeries);

            // A transparent column series on Price draws nothing visible and is excluded from
            // trackball info.
            var columnSeries = new ColumnSeries
            {
                Color = Color.Transparent,
                ShowTrackballInfo = false,
                XBindingPath = "Time",
                YBindingPath = "Price"
            };
            columnSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(columnSeries);

            return chart;
        }

        /// <summary>
        /// Volume chart in chart row 1. Unlike the price chart, it shows its x axis with HH:mm
        /// labels and shows trackball labels aligned at the start.
        /// </summary>
        private SfChart CreateVolumeChart()
        {
            var chart = new SfChart { BackgroundColor = Color.Black };
            Grid.SetRow(chart, 1);

            chart.ChartBehaviors.Add(new ChartTrackballBehavior
            {
                ShowLabel = true,
                ShowLine = true,
                LineStyle = new ChartLineStyle { StrokeColor = Color.White }
            });

            chartPrimaryVolumeAxis = new DateTimeCategoryAxis
            {
                Interval = 1,
                IsVisible = true,
                IntervalType = DateTimeIntervalType.Seconds,
                ShowMajorGridLines = false,
                TrackballLabelStyle = new ChartTrackballAxisLabelStyle
                {
                    AxisLabelAlignment = ChartLabelAlignment.Start
                },
                LabelStyle = new ChartAxisLabelStyle
                {
                    TextColor = Color.FromHex("#DDDDDD"),
                    LabelFormat = "HH:mm",
                    LabelsPosition = AxisElementPosition.Outside
                }
            };
            chart.PrimaryAxis = chartPrimaryVolumeAxis;

            // The y axis has no bound range, unlike the price chart, and its orange labels match
            // the volume columns.
            chart.SecondaryAxis = new NumericalAxis
            {
                OpposedPosition = false,
                ShowMajorGridLines = true,
                TickPosition = AxisElementPosition.Inside,
                ShowMinorGridLines = false,
                MajorTickStyle = new ChartAxisTickStyle
                {
                    TickSize = 1,
                    StrokeColor = Color.Gray,
                    StrokeWidth = 1
                },
                LabelStyle = new ChartAxisLabelStyle
                {
                    TextColor = Color.Orange,
                    LabelsPosition = AxisElementPosition.Inside,
                    LabelFormat = "0"
                }
            };

            var volumeSeries = new ColumnSeries
            {
                Color = Color.Orange,
                ShowTrackballInfo = true,
                XBindingPath = "Time",
                YBindingPath = "Volume"
            };
            volumeSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(volumeSeries);

            return chart;
        }

        /// <summary>
        /// Transparent chart spanning both chart rows, added above them so touches land here. Its
        /// TrackballCreated event drives the floating note.
        /// </summary>
        private SfChart CreateTouchChart()
        {
            var chart = new SfChart { BackgroundColor = Color.Transparent };
            Grid.SetRowSpan(chart, 2);
            chart.TrackballCreated += SfChart_TrackballCreated;

            chart.ChartBehaviors.Add(new ChartTrackballBehavior
            {
                ShowLabel = false,
                ShowLine = true,
                LineStyle = new ChartLineStyle { StrokeColor = Color.White }
            });

            chartPrimaryTouchAxis = new DateTimeCategoryAxis
            {
                Interval = 1,
                IsVisible = false,
                IntervalType = DateTimeIntervalType.Seconds,
                ShowTrackballInfo = true,
                ShowMajorGridLines = false
            };
            chart.PrimaryAxis = chartPrimaryTouchAxis;

            var secondaryAxis = new NumericalAxis
            {
                OpposedPosition = false,
                IsVisible = false,
                ShowMajorGridLines = false,
                TickPosition = AxisElementPosition.Inside,
                ShowMinorGridLines = false,
                LabelStyle = new ChartAxisLabelStyle
                {
                    TextColor = Color.Transparent,
                    LabelsPosition = AxisElementPosition.Inside
                }
            };
            // The maximum binds ChartLineMaximum like the price chart, but the minimum binds the
            // separate ChartTouchMinimum. Both axes are hidden, so this range only decides where
            // touches map.
            secondaryAxis.SetBinding(NumericalAxis.MaximumProperty, "ChartLineMaximum");
            secondaryAxis.SetBinding(NumericalAxis.MinimumProperty, "ChartTouchMinimum");
            chart.SecondaryAxis = secondaryAxis;

            // Both series are transparent. The line series reports trackball info, and its
            // TrackballIndex is what SfChart_TrackballCreated uses as the ChartList index.
            var lineSeries = new FastLineSeries
            {
                ShowTrackballInfo = true,
                Color = Color.Transparent,
                XBindingPath = "Time",
                YBindingPath = "Price",
                StrokeWidth = 0.4
            };
            lineSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(lineSeries);

            var columnSeries = new ColumnSeries
            {
                Color = Color.Transparent,
                ShowTrackballInfo = false,
                XBindingPath = "Time",
                YBindingPath = "Price"
            };
            columnSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ChartList");
            chart.Series.Add(columnSeries);

            return chart;
        }

        /// <summary>
        /// Builds the hidden note box over both chart rows. Row 0 sizes to the label text, and row
        /// 1 has a fixed height holding the close image. The background box spans both rows.
        /// </summary>
        private Grid CreateTrackballInfo()
        {
            gridChartTrackBallInfo = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                InputTransparent = true,
                // The box lets touches through to the chart, but its close mark still takes them.
                CascadeInputTransparent = false,
                Padding = new Thickness(
                    FindResource<double>("spaceSizeLarge"),
                    0,
                    FindResource<double>("spaceSizeLarge"),
                    FindResource<double>("spaceSizeLarge"))
            };
            Grid.SetRowSpan(gridChartTrackBallInfo, 2);
            gridChartTrackBallInfo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridChartTrackBallInfo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(FindResource<double>("spaceSizeLargeX1Point5")) });
            gridChartTrackBallInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backgroundBox = new BoxView
            {
                BackgroundColor = Color.FromHex("#666666"),
                Opacity = 0.35,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRowSpan(backgroundBox, 2);
            gridChartTrackBallInfo.Children.Add(backgroundBox);

            lblChartTrackballInfo = new Label
            {
                Text = "-",
                BackgroundColor = Color.Transparent
            };
            gridChartTrackBallInfo.Children.Add(lblChartTrackballInfo);

            // The add-item image rotated by 45 degrees serves as the close mark. Its tap handler
            // is the only control in the note that hides it.
            var closeImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFit,
                Source = "btn_additem",
                Rotation = 45,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(closeImage, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += ChartNoteClose_Clicked;
            closeImage.GestureRecognizers.Add(closeTap);
            gridChartTrackBallInfo.Children.Add(closeImage);

            return gridChartTrackBallInfo;
        }

        private void ChartNoteClose_Clicked(object sender, EventArgs e)
        {
            // Hides the note only if it is showing. A tap on an already hidden note changes
            // nothing.
            if(gridChartTrackBallInfo.IsVisible == true)
                gridChartTrackBallInfo.IsVisible = false;
        }

        /// <summary>
        /// A tile's BindingContext is its StockIndexView; choosing it redraws the charts for its
        /// period.
        /// </summary>
        private void StockQuote_Clicked(object sender, EventArgs e)
        {
            // Either cast yielding null makes the handler do nothing. If the quote is not in
            // data.Tab.QuoteList, IndexOf returns -1, which is what gets assigned.
            var data = BindingContext as ViewModels.Page_2_1_1_ViewModel;
            var quote = (sender as BindableObject)?.BindingContext as StockIndexView;
            if (data != null && quote != null)
                data.QuoteOrgin = data.Tab.QuoteList.IndexOf(quote);
        }

        /// <summary>
        /// Fills and shows the floating note for the touched point. Nothing happens for a missing
        /// argument or a negative index, or when the index is past the end of the selected quote's
        /// ChartList.
        /// </summary>
        private void SfChart_TrackballCreated(object sender, Syncfusion.SfChart.XForms.ChartTrackballCreatedEventArgs e)
        {
            try
            {
                if (e == null) return;
                int selectIndex = e.TrackballIndex;

                if (selectIndex < 0) return;

                // A direct cast: a BindingContext of another type throws here and lands in the
                // catch below.
                var data = (ViewModels.Page_2_1_1_ViewModel)this.BindingContext;

                // The quote is found through Tabs[TabIndex] and QuoteOrgin, so both indices must
                // be valid for the current lists. Any index out of range throws and ends in the
                // catch.
                StockIndexView tmpStockIndexView = data.Tabs[data.TabIndex].QuoteList[data.QuoteOrgin];

                // For example, with 120 points in ChartList, index 120 returns with the note
                // unchanged, while 119 goes on to show the last point.
                if(tmpStockIndexView.ChartList.Count <= selectIndex) return;

                // Copies EstimateV into ChartEstimate before the note text is built.
                tmpStockIndexView.ChartEstimate = tmpStockIndexView.EstimateV;

                // The note text comes from the quote itself for the touched index, and the note is
                // shown only after the text is set.
                lblChartTrackballInfo.Text = tmpStockIndexView.GetChartFloatTextByIdx(selectIndex);
                gridChartTrackBallInfo.IsVisible = true;
            }
            catch(Exception)
            {
                // Any failure, including a BindingContext that is not a Page_2_1_1_ViewModel, hides
                // the note rather than leaving stale text.
                gridChartTrackBallInfo.IsVisible = false;
                return;
            }
        }
    }
}
