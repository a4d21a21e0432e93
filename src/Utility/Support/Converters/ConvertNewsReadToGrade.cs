/*
 * Turns a read flag string into an int: "1" gives 0, and every other string, null and "" included,
 * gives 1. A non-string value gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNewsReadToGrade : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Uses the same test as ConvertNewsReadToColor, so a value that shows white here
                // grades 0.
                if ((string)value != "1")
                    return 1;
                else
                    return 0;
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
