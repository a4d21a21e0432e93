/*
 * Builds the header and cell templates for three table columns: each header shows fixed text, and
 * each cell binds to V7, V8 or V9 on its binding context. Every read of a template property
 * returns a new DataTemplate, whose factory builds fresh white, centred, small-font labels. The
 * font size comes from FindStaticResource.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_3_3_1_8 : ContentView
	{
		private DataTemplate InterestCoverageHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("利息保障\n倍數"));

		private DataTemplate InterestCoverageCellTemplate => new DataTemplate(() => CreateValueCell("V7"));

		private DataTemplate CurrentRatioHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("流動比率"));

		private DataTemplate CurrentRatioCellTemplate => new DataTemplate(() => CreateValueCell("V8"));

		private DataTemplate QuickRatioHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("速動比率"));

		private DataTemplate QuickRatioCellTemplate => new DataTemplate(() => CreateValueCell("V9"));

		/// <summary>
		/// The "fontSizeSmall" key must resolve to a double, because casting a null lookup result
		/// throws.
		/// </summary>
		private Label CreateHeaderLabel(string text)
		{
			return new Label
			{
				FontSize = (double)FindStaticResource("fontSizeSmall"),
				Text = text,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
		}

		private Grid CreateValueCell(string path)
		{
			var label = new Label
			{
				FontSize = (double)FindStaticResource("fontSizeSmall"),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The path is resolved against whatever BindingContext the cell receives at runtime,
			// so the cell stays blank when that object has no such property.
			label.SetBinding(Label.TextProperty, new Binding(path));

			var grid = new Grid();
			grid.Children.Add(label);
			return grid;
		}

		private object FindStaticResource(string key)
		{
			object value;
			// Entries in this view's own dictionary take precedence over application-wide ones.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// A null return here makes the callers' double cast throw.
			return null;
		}
	}
}
