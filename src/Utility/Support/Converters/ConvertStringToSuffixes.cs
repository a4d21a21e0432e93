/*
 * Returns "#" only when the bound value is exactly "#", and otherwise an empty string. Null gives
 * "", and a non-string value fails the cast and also gives "".
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertStringToSuffixes : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The comparison is ordinal and untrimmed, so "#" with surrounding spaces gives
                // "".
                if ((string)value != "#")
                    return "";
                else
                    return "#";
            }
            catch
            {
                return "";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
