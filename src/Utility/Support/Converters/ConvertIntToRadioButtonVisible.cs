/*
 * Returns true when the bound int equals the number written in the converter parameter, and false
 * otherwise.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertIntToRadioButtonVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The parameter must be a numeric string and the value a boxed int, so parameter
                // "2" with value 2 gives true. A long, a null or a non-numeric parameter gives an
                // empty string.
                if (int.Parse((string)parameter) == (int)value)
                    return true;
                else
                    return false;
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
