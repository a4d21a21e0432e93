/*
 * Builds a ratio view in code: a tab bar, a thirteen-column SfDataGrid and a busy overlay, all
 * bound through the ViewModel_3_3_1_8 property.
 */
namespace PelbeNia.Views {
    using Xamarin.Forms;
    using Syncfusion.SfDataGrid.XForms;

    public partial class View_3_3_1_8 : ContentView {
        private View_3_3_1_8 root;

        /// <summary>
        /// Builds the view in code: tab bar above, ratio grid below, loading overlay over both.
        /// </summary>
        private void InitializeComponent() {
            root = this;
            this.SetBinding(BindableObject.BindingContextProperty, "ViewModel_3_3_1_8");

            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition {
                Height = new GridLength((double)Application.Current.Resources["spaceSizeLargeX2"]),
            });
            layout.RowDefinitions.Add(new RowDefinition {
                Height = GridLength.Star,
            });

            var segmentedController = new global::Toolbox.Controls.SegmentedControl();
            Grid.SetRow(segmentedController, 0);
            segmentedController.SetBinding(global::Toolbox.Controls.SegmentedControl.ItemsSourceProperty, "Tabs");
            segmentedController.SetBinding(global::Toolbox.Controls.SegmentedControl.PositionProperty, "Position");
            layout.Children.Add(segmentedController);

            var dataGrid = new SfDataGrid {
                AutoGenerateColumns = false,
                BackgroundColor = Color.Transparent,
                HeaderRowHeight = (double)Application.Current.Resources["spaceSizeSmallX3"],
                GridStyle = (DataGridStyle)Application.Current.Resources["customGridStyle"],
                VerticalOverScrollMode = VerticalOverScrollMode.None,
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "Datums");
            dataGrid.SetBinding(VisualElement.IsVisibleProperty, "Visible");
            Grid.SetRow(dataGrid, 1);

            // A column with no template of its own in the pieces gets a plain header and cell.
            void AddColumn(string headerText, string mappingName, DataTemplate headerTemplate = null, DataTemplate cellTemplate = null) {
                var column = new GridTemplateColumn {
                    FontAttribute = FontAttributes.Bold,
                    HeaderText = headerText,
                    MappingName = mappingName,
                    Width = (double)Application.Current.Resources["spaceSizeSmallX6"],
                };
                column.HeaderTemplate = headerTemplate ?? CreateHeaderTemplate(headerText);
                column.CellTemplate = cellTemplate ?? CreateCellTemplate(mappingName);
                dataGrid.Columns.Add(column);
            }

            AddColumn("日期", "V1", DateHeaderTemplate, V1CellTemplate);
            AddColumn("營業毛利率", "V2", GrossMarginHeaderTemplate, V2CellTemplate);
            AddColumn("營業利益率", "V3", OperatingMarginHeaderTemplate, V3CellTemplate);
            AddColumn("稅後淨利率", "V4", CreateNetProfitMarginHeaderTemplate(), CreateNetProfitMarginCellTemplate());
            AddColumn("股東權益報酬率", "V5", CreateReturnOnEquityHeaderTemplate(), CreateReturnOnEquityCellTemplate());
            AddColumn("比率", "V6", CreateRatioHeaderTemplate(), CreateRatioCellTemplate());
            AddColumn("利息保障倍數", "V7", InterestCoverageHeaderTemplate, InterestCoverageCellTemplate);
            AddColumn("流動比率", "V8", CurrentRatioHeaderTemplate, CurrentRatioCellTemplate);
            AddColumn("速動比率", "V9", QuickRatioHeaderTemplate, QuickRatioCellTemplate);
            AddColumn("應收帳款週轉率(次)", "V10");
            AddColumn("存貨週轉率(次)", "V11");
            AddColumn("每股稅後淨利", "V12");
            AddColumn("每股淨值", "V13", new DataTemplate(new BookValueHeaderLoader { root = this }.LoadDataTemplate), new DataTemplate(new BookValueCellLoader { root = this }.LoadDataTemplate));

            layout.Children.Add(dataGrid);

            var busyOverlay = new Grid();
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsRunning");
            Grid.SetRow(busyOverlay, 0);
            Grid.SetRowSpan(busyOverlay, 2);

            var activityIndicator = new ActivityIndicator {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunning");
            busyOverlay.Children.Add(activityIndicator);

            busyOverlay.Children.Add(new BoxView {
                BackgroundColor = Color.FromHex("#88333333"),
            });

            layout.Children.Add(busyOverlay);

            this.Content = layout;
        }
    }
}
