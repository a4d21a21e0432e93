using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertIntToInvisible : IValueConverter
    {
        /// <summary>
        /// True only when the value is an int of 0 or less; any positive int gives false. The
        /// unboxing cast needs an int, so a long or a string goes to the catch.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((int)value > 0)
                    return false;
                else
                    return true;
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
