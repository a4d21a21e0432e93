/*
 * Builds Xamarin.Forms templates for the header and cells of three grid columns. Headers are
 * centered white labels with fixed text. Cells are white labels bound to a property path and
 * wrapped in a Grid. Both take their font size from GetSmallFontSize.
 */
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_3 : ContentView
    {
        private DataTemplate CreateDateHeaderTemplate()
        {
            return CreateHeaderTemplate("日期");
        }

        private DataTemplate CreateDateCellTemplate()
        {
            return CreateCellTemplate("V1");
        }

        private DataTemplate CreateMarginBuyHeaderTemplate()
        {
            return CreateHeaderTemplate("融資買入");
        }

        private DataTemplate CreateMarginBuyCellTemplate()
        {
            return CreateCellTemplate("V4");
        }

        private DataTemplate CreateMarginSellHeaderTemplate()
        {
            return CreateHeaderTemplate("融資賣出");
        }

        private DataTemplate CreateMarginSellCellTemplate()
        {
            return CreateCellTemplate("V5");
        }

        private DataTemplate CreateHeaderTemplate(string text)
        {
            // The factory lambda runs once per use of the template, so each header gets its own
            // Label; text is captured from the parameter.
            return new DataTemplate(() => new Label
            {
                FontSize = GetSmallFontSize(),
                Text = text,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
        }

        private DataTemplate CreateCellTemplate(string path)
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = GetSmallFontSize(),
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path resolves against the cell's BindingContext, e.g. "V4" reads property V4
                // of the row item.
                label.SetBinding(Label.TextProperty, path);

                var grid = new Grid();
                grid.Children.Add(label);
                return grid;
            });
        }

        private double GetSmallFontSize()
        {
            object value;
            // A "fontSizeSmall" in the view's own Resources overrides the application-wide one;
            // the value must be a double or the cast throws.
            if (Resources != null && Resources.TryGetValue("fontSizeSmall", out value))
            {
                return (double)value;
            }
            return (double)Application.Current.Resources["fontSizeSmall"];
        }
    }
}
