/*
 * Negates a bool in both directions, so it works in two-way bindings. A value that is not a bool,
 * null included, gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertBooleanToReverse : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return !(bool)value;
            }
            catch
            {
                return "";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The back conversion is the same negation: true from the control becomes false in
                // the source.
                return !(bool)value;
            }
            catch
            {
                return "";
            }
        }
    }
}
