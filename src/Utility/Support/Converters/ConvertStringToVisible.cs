using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertStringToVisible : IValueConverter
    {
        /// <summary>
        /// With a parameter, true only for the string equal to it; without one, true for a string
        /// that has a value, false for null or "". A value that is not a string goes to the catch.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (parameter != null ? (string)value != (string)parameter : string.IsNullOrEmpty((string)value))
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
