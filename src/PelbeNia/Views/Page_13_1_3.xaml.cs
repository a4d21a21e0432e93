/*
 * Builds the rows of the page's period list: each item becomes a framed label showing its
 * formatted period, sized from the page view model's BasicSpace and coloured by its own IsSelected
 * flag. Tapping a row sends that item to the view model's ChartTypeCommand.
 */
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_13_1_3 : BasePage
	{
		public Page_13_1_3()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because periodList is created there.
			periodList.ItemTemplate = new DataTemplate(CreatePeriodCell);
		}

		private ViewCell CreatePeriodCell()
		{
			var periodLabel = new Label();
			periodLabel.SetBinding(Label.TextProperty, "periodFormated");
			// Using source: this binds to the page's view model, not the row item; the converter
			// parameter gives the base size, 38 for height and 90 for width.
			periodLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.BasicSpace", converter: (IValueConverter)GetResource("convertSize"), converterParameter: "38", source: this));
			periodLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.BasicSpace", converter: (IValueConverter)GetResource("convertSize"), converterParameter: "90", source: this));
			periodLabel.TextColor = Color.White;
			// Both colours reach the converter in one space-separated string.
			periodLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: (IValueConverter)GetResource("ConvertBooleanToColor"), converterParameter: "#FFB50033 #000000"));
			periodLabel.FontSize = (double)GetResource("fontSizeMedium");
			periodLabel.VerticalTextAlignment = TextAlignment.Center;
			periodLabel.HorizontalTextAlignment = TextAlignment.Center;

			var periodFrame = new Frame
			{
				BorderColor = (Color)GetResource("colorMain"),
				CornerRadius = 0,
				Padding = new Thickness(1),
				Margin = new Thickness(0)
			};

			var tapGesture = new TapGestureRecognizer();
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChartTypeCommand", source: this));
			// Using "." passes the row item itself as the command parameter.
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			periodFrame.GestureRecognizers.Add(tapGesture);

			periodFrame.Content = periodLabel;

			return new ViewCell { View = periodFrame };
		}

		private object GetResource(string key)
		{
			// Page resources take precedence over application ones with the same key; a key
			// missing from both makes the application indexer throw.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
