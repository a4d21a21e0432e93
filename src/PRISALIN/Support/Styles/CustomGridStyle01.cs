using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace PRISALIN.Support.Styles
{
    /// <summary>
    /// Data grid style with no grid lines (zero row and column spacing); header and record rows are
    /// white at alpha 10.
    /// </summary>
    public class CustomGridStyle01:DataGridStyle
    {
        public override GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.None;

        // This FromRgba overload takes components from 0 to 255, so alpha 10 is about 4%
        // opacity.
        public override Color GetHeaderBackgroundColor() => Color.FromRgba(255, 255, 255, 10);

        public override Color GetRecordBackgroundColor() => Color.FromRgba(255, 255, 255, 10);
    }
}
