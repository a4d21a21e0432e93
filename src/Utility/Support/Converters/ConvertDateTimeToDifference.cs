/*
 * Gives the number of whole days between a bound DateTime and the current local time, in either
 * direction. A non-DateTime value gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertDateTimeToDifference : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                DateTime date = (DateTime)value;
                DateTime currentTime = DateTime.Now;
                // TimeSpan.Days drops the partial day before Math.Abs runs. A time 36 hours ahead
                // or behind gives 1, and 23 hours gives 0.
                return Math.Abs((date - currentTime).Days);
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
