/*
 * Supplies header and cell templates for three grid columns on this partial view: each column has
 * a header template and a cell template. Each header template creates a centered white label with
 * fixed text. Each cell template creates a label bound to V6, V7 or V8 of the row's binding
 * context, wrapped in a Grid. Every getter returns a new DataTemplate, and its factory runs once
 * per created view, so no Label is shared between headers or rows.
 */
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_3 : ContentView
    {
        /// <summary>
        /// Header of the V6 column; the Label is returned directly, with no wrapping container.
        /// </summary>
        public DataTemplate CashRepaymentHeaderTemplate
        {
            get
            {
                // The lambda runs each time the consumer instantiates the template, not when this
                // getter is read.
                return new DataTemplate(() =>
                {
                    // The "fontSizeSmall" application resource must exist and hold a double: a
                    // missing key makes the indexer throw, and any other type makes the cast
                    // throw.
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        Text = "現金償還",
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };

                    return lbl;
                });
            }
        }

        /// <summary>
        /// Cell of the column headed by CashRepaymentHeaderTemplate.
        /// </summary>
        public DataTemplate CashRepaymentCellTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // The "V6" path is resolved at runtime against the row item set as this view's
                    // binding context, so a row type without V6 fails silently instead of at
                    // compile time.
                    lbl.SetBinding(Label.TextProperty, "V6");
                    // The Grid fills the cell with its default layout options, and the Label sits
                    // centered inside it.
                    return new Grid { Children = { lbl } };
                });
            }
        }

        /// <summary>
        /// Header of the V7 column; built the same way as CashRepaymentHeaderTemplate.
        /// </summary>
        public DataTemplate MarginBalanceHeaderTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        Text = "融資餘額",
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };

                    return lbl;
                });
            }
        }

        /// <summary>
        /// Cell of the V7 column, built like CashRepaymentCellTemplate.
        /// </summary>
        public DataTemplate MarginBalanceCellTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // Same runtime binding rule as V6: the row type must expose V7.
                    lbl.SetBinding(Label.TextProperty, "V7");
                    return new Grid { Children = { lbl } };
                });
            }
        }

        /// <summary>
        /// Header of the V8 column.
        /// </summary>
        public DataTemplate MarginLimitHeaderTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        Text = "融資上限",
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };

                    return lbl;
                });
            }
        }

        /// <summary>
        /// Cell of the V8 column, built like the other two cell templates.
        /// </summary>
        public DataTemplate MarginLimitCellTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Label lbl = new Label
                    {
                        FontSize = (double)Application.Current.Resources["fontSizeSmall"],
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // The row type must expose V8 for this cell to show a value.
                    lbl.SetBinding(Label.TextProperty, "V8");
                    return new Grid { Children = { lbl } };
                });
            }
        }
    }
}
