/*
 * Builds the header and cell DataTemplates for a grid of stock rows in code. Each template
 * property returns a new DataTemplate whose factory calls one of the label builders below. Header
 * labels show fixed white text, while cell labels bind to row properties named 股名, 成交, 漲跌 and 總量.
 * All labels use the small font size, looked up on the page first and then on the application.
 */
using Prism.Navigation;
using Plugin.Settings;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Toolbox.Controls;


namespace PelbeNia.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_2_3 : BasePage
    {
        /// <summary>
        /// Every read of a template property makes a new DataTemplate, and its factory builds a
        /// fresh Label each time it runs.
        /// </summary>
        internal DataTemplate StockNameHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("股名"));

        internal DataTemplate StockNameCellTemplate => new DataTemplate(() => CreateStockNameCell());

        internal DataTemplate DealHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("成交"));

        internal DataTemplate DealCellTemplate => new DataTemplate(() => CreateStateCell("成交"));

        internal DataTemplate ChangeHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("漲跌"));

        internal DataTemplate ChangeCellTemplate => new DataTemplate(() => CreateStateCell("漲跌"));

        internal DataTemplate VolumeHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("總量"));

        /// <summary>
        /// Unlike 成交 and 漲跌, the volume stays white whatever the row's state.
        /// </summary>
        internal DataTemplate VolumeCellTemplate => new DataTemplate(() =>
        {
            // Passing null to the header builder gives the white, small, centered label with no
            // fixed text, so the text comes only from the 總量 binding.
            var label = CreateHeaderLabel(null);
            label.SetBinding(Label.TextProperty, new Binding("總量"));
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        });

        private double SmallFontSize()
        {
            object value;
            // Page resources win. Otherwise the application dictionary indexer is used, which
            // throws if the key is missing there too, and the cast throws if the value is not a
            // double.
            if (!Resources.TryGetValue("fontSizeSmall", out value))
                value = Application.Current.Resources["fontSizeSmall"];
            return (double)value;
        }

        private Label CreateHeaderLabel(string text)
        {
            var label = new Label();
            label.FontSize = SmallFontSize();
            label.Text = text;
            label.TextColor = Color.White;
            label.HorizontalOptions = LayoutOptions.Center;
            label.VerticalOptions = LayoutOptions.Center;
            return label;
        }

        private EnhancedLabel CreateStockNameCell()
        {
            var label = new EnhancedLabel();
            label.FontSize = SmallFontSize();
            label.SetValue(EnhancedLabel.LinesProperty, 2);
            label.LineBreakMode = LineBreakMode.TailTruncation;
            label.SetBinding(Label.TextProperty, new Binding("股名"));
            label.TextColor = Color.White;
            label.HorizontalOptions = LayoutOptions.Center;
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        private Label CreateStateCell(string path)
        {
            var label = new Label();
            label.FontSize = SmallFontSize();
            // The same string names both the bound row property and, in the callers, the matching
            // header text.
            label.SetBinding(Label.TextProperty, new Binding(path));
            // The row's StateColor drives the text color, so 成交 and 漲跌 in one row always share a
            // color.
            label.SetBinding(Label.TextColorProperty, new Binding("StateColor"));
            label.HorizontalOptions = LayoutOptions.Center;
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }
    }
}
