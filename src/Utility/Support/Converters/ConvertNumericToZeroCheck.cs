/*
 * Returns true when a value displays as zero under the "#,##0.##" pattern, and also when
 * formatting fails.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNumericToZeroCheck : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Rounding to two decimals counts tiny values as zero: 0.004 gives true and 0.01
                // gives false. A null value formats to "" and gives false, and the string "0"
                // passes through unformatted and gives true.
                if (String.Format("{0:#,##0.##}", value) == "0")
                    return true;
                else
                    return false;
            }
            catch
            {
                return true;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
