/*
 * Builds the header and cell templates for a three-column table in this view. Header templates
 * show fixed white centered text, while cell templates bind a label's text to the V1, V2 or V3
 * path of each row. Every property access creates a new template, and the font size is looked up
 * each time a template inflates a label.
 */
using System.Net.Http;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Newtonsoft.Json;
using Syncfusion.DataSource;
using Syncfusion.SfChart.XForms;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	public partial class View_3_3_1_8 : ContentView
	{
		internal DataTemplate DateHeaderTemplate => CreateHeaderTemplate("日期");

		internal DataTemplate V1CellTemplate => CreateCellTemplate("V1");

		internal DataTemplate GrossMarginHeaderTemplate => CreateHeaderTemplate("營業毛利率");

		internal DataTemplate V2CellTemplate => CreateCellTemplate("V2");

		internal DataTemplate OperatingMarginHeaderTemplate => CreateHeaderTemplate("營業利益率");

		internal DataTemplate V3CellTemplate => CreateCellTemplate("V3");

		private double SmallFontSize
		{
			get
			{
				// A font size in the view's own resources overrides the application one; a
				// non-double value makes the cast throw.
				if (Resources != null && Resources.TryGetValue("fontSizeSmall", out var localValue))
				{
					return (double)localValue;
				}

				return (double)Application.Current.Resources["fontSizeSmall"];
			}
		}

		private DataTemplate CreateHeaderTemplate(string text)
		{
			// SmallFontSize is read when the template creates a label, not when the template is
			// built.
			return new DataTemplate(() => new Label
			{
				FontSize = SmallFontSize,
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
					FontSize = SmallFontSize,
					TextColor = Color.White,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// The path resolves against the binding context of each row's cell.
				label.SetBinding(Label.TextProperty, path);

				// The Grid, not the Label, is the root view the template returns.
				var grid = new Grid();
				grid.Children.Add(label);
				return grid;
			});
		}
	}
}
