/*
 * Builds the header label and the per-row cell for a column whose cells show the bound V13 value,
 * both in white small text. The font size is found by a static-resource search that tries the new
 * elements, then the enclosing parent values, then the application.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_8 : global::Xamarin.Forms.ContentView
    {
        private sealed partial class BookValueHeaderLoader
        {
            /// <summary>
            /// Resources of enclosing elements, searched after the template's own elements and
            /// before the application; may be null.
            /// </summary>
            internal object[] parentValues;
            internal View_3_3_1_8 root;

            internal object LoadDataTemplate()
            {
                Label label = new Label();
                // The cast requires the resource to be a double; any other type throws
                // InvalidCastException.
                label.FontSize = (double)FindStaticResource("fontSizeSmall", parentValues, label);
                label.Text = "每股淨值";
                label.TextColor = Color.White;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.Center;
                label.VerticalOptions = LayoutOptions.Center;
                return label;
            }
        }

        private sealed class BookValueCellLoader
        {
            internal object[] parentValues;
            internal View_3_3_1_8 root;

            public BookValueCellLoader()
            {
            }

            internal object LoadDataTemplate()
            {
                Label label = new Label();
                Grid grid = new Grid();
                // The label is not yet inside the grid, so both are passed to be searched, label
                // first.
                label.FontSize = (double)FindStaticResource("fontSizeSmall", parentValues, label, grid);
                label.SetBinding(Label.TextProperty, "V13");
                label.TextColor = Color.White;
                label.HorizontalOptions = LayoutOptions.Center;
                label.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(label);
                return grid;
            }
        }

        /// <summary>
        /// Returns the first match from the elements in order, then parentValues, then
        /// Application.Current; throws KeyNotFoundException if none has the key, so a missing
        /// resource fails at template load instead of yielding a default.
        /// </summary>
        private static object FindStaticResource(string key, object[] parentValues, params object[] elements)
        {
            object value;
            foreach (object element in elements)
            {
                if (TryGetResource(element, key, out value))
                    return value;
            }
            if (parentValues != null)
            {
                foreach (object parent in parentValues)
                {
                    if (TryGetResource(parent, key, out value))
                        return value;
                }
            }
            if (TryGetResource(Application.Current, key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }

        /// <summary>
        /// Only VisualElement and Application resources are checked; any other object, or one with
        /// null Resources, reports not found with value null.
        /// </summary>
        private static bool TryGetResource(object element, string key, out object value)
        {
            value = null;
            if (element is VisualElement visualElement && visualElement.Resources != null)
                return visualElement.Resources.TryGetValue(key, out value);
            if (element is Application application && application.Resources != null)
                return application.Resources.TryGetValue(key, out value);
            return false;
        }
    }
}
