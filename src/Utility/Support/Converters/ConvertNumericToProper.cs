/*
 * Returns a fixed size chosen by the parameter's type and ignores the bound value: 130 when the
 * parameter is a boxed double, otherwise 680.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNumericToProper : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A parameter written as plain text in XAML arrives as a string and gives 680.
                // Only a parameter typed as a double gives 130.
                if (parameter is double)
                    return 130;
                else if (parameter is double)
                    return 250;
                else
                    return 680;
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
