/*
 * Builds the header and cell templates for two table columns. Each header is a centred white label
 * with fixed text. Each cell is a one-label grid whose text binds to a named property of the row's
 * binding context. Every property read returns a new DataTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	public partial class View_3_3_1_3 : ContentView
	{
		private DataTemplate ShortBalanceHeaderTemplate
		{
			get { return new DataTemplate(() => CreateHeaderLabel("融券餘額")); }
		}

		private DataTemplate ShortBalanceCellTemplate
		{
			get { return new DataTemplate(() => CreateCellGrid("V12")); }
		}

		private DataTemplate OffsetHeaderTemplate
		{
			get { return new DataTemplate(() => CreateHeaderLabel("資券相抵")); }
		}

		private DataTemplate OffsetCellTemplate
		{
			get { return new DataTemplate(() => CreateCellGrid("V13")); }
		}

		private double SmallFontSize
		{
			get
			{
				object value;
				// The font size is taken from this view's resources first, then the application's,
				// then the platform's Small size. A stored value that is not a double throws
				// InvalidCastException.
				if (Resources != null && Resources.TryGetValue("fontSizeSmall", out value))
					return (double)value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue("fontSizeSmall", out value))
					return (double)value;
				return Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
		}

		private Label CreateHeaderLabel(string text)
		{
			return new Label
			{
				FontSize = SmallFontSize,
				Text = text,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
		}

		private Grid CreateCellGrid(string path)
		{
			var label = new Label
			{
				FontSize = SmallFontSize,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The binding path is resolved against the binding context the label inherits, so the
			// cell stays blank until a row context is set.
			label.SetBinding(Label.TextProperty, new Binding(path));

			var grid = new Grid();
			grid.Children.Add(label);
			return grid;
		}
	}
}
