/*
 * Builds a data view in code: a tab bar above an SfDataGrid of eleven template columns (V1 and V4
 * to V13). A loading overlay is added last, so it sits above both rows while IsRunning is true.
 * The view binds its own BindingContext to the ViewModel_3_3_1_3 property of the context it
 * inherits. Each column's header and cell views come from loader functions that receive the
 * template, column, grid, layout and view.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Toolbox.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_3 : ContentView
    {
        private View_3_3_1_3 root;

        /// <summary>
        /// Registers this view under "root" in its name scope and gives StyleId the value "root"
        /// when it has none.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null)
            {
                StyleId = "root";
            }
            root = this;

            SetBinding(BindingContextProperty, new Binding("ViewModel_3_3_1_3"));

            var layoutGrid = new Grid { RowSpacing = 0 };
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)FindResource("spaceSizeLargeX2")) });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var tabs = new SegmentedControl();
            Grid.SetRow(tabs, 0);
            tabs.SetBinding(SegmentedControl.ItemsSourceProperty, new Binding("Tabs"));
            tabs.SetBinding(SegmentedControl.PositionProperty, new Binding("Position"));
            layoutGrid.Children.Add(tabs);

            var dataGrid = new SfDataGrid
            {
                AutoGenerateColumns = false,
                BackgroundColor = Color.Transparent,
                HeaderRowHeight = (double)FindResource("spaceSizeSmallX2")
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Datums"));
            dataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Visible"));
            dataGrid.GridStyle = (DataGridStyle)FindResource("customGridStyle");
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            Grid.SetRow(dataGrid, 1);

            AddColumn(dataGrid, layoutGrid, "日期", "V1",
                values => CreateDateHeaderTemplate().CreateContent(),
                values => CreateDateCellTemplate().CreateContent());
            AddColumn(dataGrid, layoutGrid, "融資買入", "V4",
                values => CreateMarginBuyHeaderTemplate().CreateContent(),
                values => CreateMarginBuyCellTemplate().CreateContent());
            AddColumn(dataGrid, layoutGrid, "融資賣出", "V5",
                values => CreateMarginSellHeaderTemplate().CreateContent(),
                values => CreateMarginSellCellTemplate().CreateContent());
            AddColumn(dataGrid, layoutGrid, "現金償還", "V6",
                values => CashRepaymentHeaderTemplate.CreateContent(),
                values => CashRepaymentCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "融資餘額", "V7",
                values => MarginBalanceHeaderTemplate.CreateContent(),
                values => MarginBalanceCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "融資上限", "V8",
                values => MarginLimitHeaderTemplate.CreateContent(),
                values => MarginLimitCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "融券賣出", "V9",
                values => ShortSellHeaderTemplate.CreateContent(),
                values => ShortSellCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "融券買回", "V10",
                values => ShortCoverHeaderTemplate.CreateContent(),
                values => ShortCoverCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "現券償還", "V11",
                values => ShareReturnHeaderTemplate.CreateContent(),
                values => ShareReturnCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "融券餘額", "V12",
                values => ShortBalanceHeaderTemplate.CreateContent(),
                values => ShortBalanceCellTemplate.CreateContent());
            AddColumn(dataGrid, layoutGrid, "資券相抵", "V13",
                values => OffsetHeaderTemplate.CreateContent(),
                values => OffsetCellTemplate.CreateContent());

            layoutGrid.Children.Add(dataGrid);

            var loadingGrid = new Grid();
            loadingGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRunning"));
            Grid.SetRow(loadingGrid, 0);
            Grid.SetRowSpan(loadingGrid, 2);

            var indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                HeightRequest = 50d,
                WidthRequest = 50d
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRunning"));
            loadingGrid.Children.Add(indicator);

            loadingGrid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("#88333333") });

            layoutGrid.Children.Add(loadingGrid);

            Content = layoutGrid;
        }

        private void AddColumn(SfDataGrid dataGrid, Grid layoutGrid, string headerText, string mappingName,
            Func<object[], object> loadHeader, Func<object[], object> loadCell)
        {
            // Columns are added in call order, which is also their display order in the grid.
            var column = new GridTemplateColumn();
            column.SetValue(GridColumn.FontAttributeProperty, FontAttributes.Bold);
            column.HeaderText = headerText;
            column.MappingName = mappingName;
            // Every column gets the same fixed width from the app resources.
            column.Width = (double)FindResource("spaceSizeSmallX6");
            column.HeaderTemplate = CreateTemplate(column, dataGrid, layoutGrid, loadHeader);
            column.CellTemplate = CreateTemplate(column, dataGrid, layoutGrid, loadCell);
            dataGrid.Columns.Add(column);
        }

        private DataTemplate CreateTemplate(GridColumn column, SfDataGrid dataGrid, Grid layoutGrid, Func<object[], object> load)
        {
            DataTemplate template = null;
            // The lambda captures the variable, not its current value, so it sees the assigned
            // template once it runs. It passes that template, the column, grid, layout and view as
            // the parent values.
            template = new DataTemplate(() => load(new object[] { template, column, dataGrid, layoutGrid, this }));
            return template;
        }

        /// <summary>
        /// Application.Current.Resources throws KeyNotFoundException for a missing key, and the
        /// casts at each call site fail if the stored type differs.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
