using Syncfusion.SfDataGrid.XForms;

namespace PRISALIN.Support.Styles
{
    /// <summary>
    /// Keyed data grid style that draws no grid lines, so rows and columns have no spacing. Unlike
    /// customGridStyle01, it sets no background.
    /// </summary>
    public class CustomGridStyle:DataGridStyle
    {
        public override GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.None;
    }
}
