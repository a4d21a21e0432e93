/*
 * Returns the opposite of a bool, true for false and false for true, with no back conversion. Null
 * or a non-bool value gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertChatReadToAbout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Gives the same result as ConvertBooleanToReverse's Convert, written as an
                // if/else.
                if ((bool)value)
                {
                    return false;
                }
                else
                {
                    return true;
                }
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
