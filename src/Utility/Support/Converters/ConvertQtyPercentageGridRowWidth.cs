/*
 * Turns a numeric string into a star GridLength clamped to the range 0 through 10.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertQtyPercentageGridRowWidth : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Examples: "7" gives 7*, "15" gives 10* and "-3" gives 0*. A non-numeric, null or
                // non-string value goes to the catch and also gives 0*.
                int number = int.Parse((string)value);
                if (number < 0)
                    number = 0;
                if (number > 10)
                    number = 10;
                return new GridLength(number, GridUnitType.Star);
            }
            catch
            {
                return new GridLength(0, GridUnitType.Star);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
