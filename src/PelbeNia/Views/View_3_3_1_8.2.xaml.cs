namespace PelbeNia.Views {
    using Xamarin.Forms;
    using Syncfusion.SfDataGrid.XForms;

    public partial class View_3_3_1_8 : ContentView {
        /// <summary>
        /// Builds the view in code: tab bar above, ratio grid below, loading overlay over both.
        /// </summary>
        private void InitializeComponent() {
            root = this;
            this.SetBinding(BindableObject.BindingContextProperty, "ViewModel_3_3_1_8");

            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition {
                Height = (GridLength)Application.Current.Resources["spaceSizeLargeX2"],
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

            void AddColumn(string headerText, string mappingName) {
                var column = new GridTemplateColumn {
                    FontAttribute = FontAttributes.Bold,
                    HeaderText = headerText,
                    MappingName = mappingName,
                    Width = (double)Application.Current.Resources["spaceSizeSmallX6"],
                };
                column.HeaderTemplate = new DataTemplate(() => new global::PelbeNia.TemplateView.CustomGridHeader(this, column, dataGrid, this.Resources, this.root).View);
                column.CellTemplate = new DataTemplate(() => new global::PelbeNia.TemplateView.CustomGridData(this, column, dataGrid, this.Resources, this.root).View);
                dataGrid.Columns.Add(column);
            }

            AddColumn("日期", "V1");
            AddColumn("營業毛利率", "V2");
            AddColumn("營業利益率", "V3");
            AddColumn("稅後淨利率", "V4");
            AddColumn("股東權益報酬率", "V5");
            AddColumn("比率", "V6");
            AddColumn("利息保障倍數", "V7");
            AddColumn("流動比率", "V8");
            AddColumn("速動比率", "V9");
            AddColumn("應收帳款週轉率(次)", "V10");
            AddColumn("存貨週轉率(次)", "V11");
            AddColumn("每股稅後淨利", "V12");
            AddColumn("每股淨值", "V13");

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
                BackgroundColor = new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 0.5333333611488342),
            });

            layout.Children.Add(busyOverlay);

            this.Content = layout;
        }
    }
}
