using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertStringToInvisible : IValueConverter
    {
        /// <summary>
        /// Opposite of ConvertStringToVisible: with a parameter, false only for the string equal to
        /// it; without one, false for a string that has a value, true for null or "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (parameter != null ? (string)value != (string)parameter : string.IsNullOrEmpty((string)value))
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
