using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertStringToVisible : IValueConverter
    {
        /// <summary>
        /// True only for the exact string given as the parameter, or "#" without one. Any other
        /// string, including null, gives false; a value that is not a string goes to the catch.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((string)value != ((string)parameter ?? "#"))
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
