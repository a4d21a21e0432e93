using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_3 : ContentView
	{
		public View_3_3_1_3 ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Each read builds a new template, so every caller gets a separate instance.
		/// </summary>
		public DataTemplate ShortSellHeaderTemplate => CreateHeaderTemplate("融券賣出");

		public DataTemplate ShortSellCellTemplate => CreateCellTemplate("V9");

		public DataTemplate ShortCoverHeaderTemplate => CreateHeaderTemplate("融券買回");

		public DataTemplate ShortCoverCellTemplate => CreateCellTemplate("V10");

		public DataTemplate ShareReturnHeaderTemplate => CreateHeaderTemplate("現券償還");

		public DataTemplate ShareReturnCellTemplate => CreateCellTemplate("V11");

		/// <summary>
		/// Looks in this view's resources first, then the application's, and falls back to the
		/// platform's small label size. A "fontSizeSmall" entry that is not a double throws on the
		/// cast.
		/// </summary>
		private double SmallFontSize()
		{
			object value;
			if (Resources != null && Resources.TryGetValue("fontSizeSmall", out value))
				return (double)value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue("fontSizeSmall", out value))
				return (double)value;
			return Device.GetNamedSize(NamedSize.Small, typeof(Label));
		}

		private DataTemplate CreateHeaderTemplate(string text)
		{
			// The font size is looked up each time a label is created, not once per template.
			return new DataTemplate(() => new Label
			{
				FontSize = SmallFontSize(),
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
					FontSize = SmallFontSize(),
					TextColor = Color.White,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// The path is resolved against each row's binding context.
				label.SetBinding(Label.TextProperty, path);
				var grid = new Grid();
				grid.Children.Add(label);
				return grid;
			});
		}
	}
}
