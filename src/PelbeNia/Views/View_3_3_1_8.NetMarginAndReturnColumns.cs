/*
 * Builds the header and cell templates for three grid columns (net margin, return on equity and
 * ratio), each pairing a header caption with the field key "V4", "V5" or "V6" through the shared
 * CreateHeaderTemplate and CreateCellTemplate helpers. A separate helper gives labels the small
 * font size taken from resources.
 */
using Newtonsoft.Json;
using Syncfusion.Data.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Color = Xamarin.Forms.Color;

namespace PelbeNia.Views
{
    [XamlFilePath("Views\\OptionStock\\View_3_3_1_8.xaml")]
    public partial class View_3_3_1_8 : ContentView
    {
        private const string SmallFontSizeKey = "fontSizeSmall";

        private DataTemplate CreateNetProfitMarginHeaderTemplate()
        {
            return CreateHeaderTemplate("稅後淨利率");
        }

        private DataTemplate CreateNetProfitMarginCellTemplate()
        {
            return CreateCellTemplate("V4");
        }

        private DataTemplate CreateReturnOnEquityHeaderTemplate()
        {
            return CreateHeaderTemplate("股東權益\n報酬率");
        }

        private DataTemplate CreateReturnOnEquityCellTemplate()
        {
            return CreateCellTemplate("V5");
        }

        private DataTemplate CreateRatioHeaderTemplate()
        {
            return CreateHeaderTemplate("比率");
        }

        private DataTemplate CreateRatioCellTemplate()
        {
            return CreateCellTemplate("V6");
        }

        private void ApplySmallFontSize(Label label)
        {
            object value;
            // The view's own resources take precedence; the early return keeps an application-wide
            // value from overriding them.
            if (Resources != null && Resources.TryGetValue(SmallFontSizeKey, out value))
            {
                // The cast assumes the resource holds a boxed double, so any other type throws an
                // InvalidCastException.
                label.FontSize = (double)value;
                return;
            }
            // If neither resource dictionary has the key, the label keeps its current font size.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(SmallFontSizeKey, out value))
            {
                label.FontSize = (double)value;
            }
        }
    }
}
