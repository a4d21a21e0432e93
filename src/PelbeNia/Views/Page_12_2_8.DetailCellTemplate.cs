/*
 * Builds the row template for the strategy list. Each row shows a colored title badge above a
 * nested list of detail items taken from the row's DetailList. The row's own BindingContext is its
 * item, so font and spacing bindings use the page as their source to reach the page's view model.
 * Converters are looked up by key, first in the page resources and then in the application
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelbeNia.Models;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Toolbox.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	public partial class Page_12_2_8 : BasePage {
		/// <summary>
		/// Font size, padding and margin bind to the page's BindingContext through source: this,
		/// not to the row item. The title badge hides through stringToVisible when Title is empty.
		/// </summary>
		private DataTemplate CreateDetailCellTemplate ()
		{
			// The factory runs once for every row that is created, so each row gets its own
			// labels, frames and bindings and its own stock item template.
			return new DataTemplate (() => {
				var titleLabel = new Label { TextColor = Xamarin.Forms.Color.White };
				titleLabel.SetBinding (Label.TextProperty, "Title");
				// With source set to the page, the path BindingContext.BasicFont reads BasicFont
				// from the page's view model, and the converter gets "18" as its parameter.
				titleLabel.SetBinding (Label.FontSizeProperty,
				                       new Binding ("BindingContext.BasicFont",
				                                    converter: (IValueConverter) FindStaticResource ("convertSize"),
				                                    converterParameter: "18",
				                                    source: this));

				var titleFrame = new Frame {
					CornerRadius      = 7f,
					HorizontalOptions = LayoutOptions.Start,
					Content           = titleLabel
				};
				titleFrame.SetBinding (VisualElement.BackgroundColorProperty, "TitleColor");
				// Padding and margin both read BasicSpace through the same converter. The only
				// difference is the parameter: "10 5 10 5" for the padding and "5" for the margin.
				titleFrame.SetBinding (Xamarin.Forms.Layout.PaddingProperty,
				                       new Binding ("BindingContext.BasicSpace",
				                                    converter: (IValueConverter) FindStaticResource ("convertPadding"),
				                                    converterParameter: "10 5 10 5",
				                                    source: this));
				titleFrame.SetBinding (View.MarginProperty,
				                       new Binding ("BindingContext.BasicSpace",
				                                    converter: (IValueConverter) FindStaticResource ("convertPadding"),
				                                    converterParameter: "5",
				                                    source: this));
				titleFrame.SetBinding (VisualElement.IsVisibleProperty,
				                       new Binding ("Title",
				                                    converter: (IValueConverter) FindStaticResource ("stringToVisible")));

				var detailLayout = new EnhancedStackLayout {
					Spacing = 0d,
					Padding = new Thickness (0d)
				};
				detailLayout.SetBinding (EnhancedStackLayout.ItemsSourceProperty, "DetailList");
				// CreateStockItemTemplate is called inside the row factory, so every row's detail
				// layout gets its own template instance.
				detailLayout.SetValue (EnhancedStackLayout.ItemTemplateProperty, CreateStockItemTemplate ());

				var cellLayout = new StackLayout ();
				cellLayout.Children.Add (titleFrame);
				cellLayout.Children.Add (detailLayout);

				return new ViewCell { View = cellLayout };
			});
		}

		/// <summary>
		/// Page resources take precedence over application resources. Null is returned when neither
		/// has the key.
		/// </summary>
		private object FindStaticResource (string key)
		{
			// When a key is missing, the null result cast to IValueConverter is simply null. The
			// binding is then built with no converter and nothing is thrown.
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
