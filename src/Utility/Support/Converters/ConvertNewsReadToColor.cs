/*
 * Colours a read flag string: "1" gives white, and any other value, null included, gives the
 * colorGrayBlue resource. A non-string value gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNewsReadToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                Color color = Color.White;
                // Looked up even when the result is white, so a missing key gives an empty string
                // for every value.
                Color grayBlue = (Color)Application.Current.Resources["colorGrayBlue"];
                if ((string)value != "1")
                    color = grayBlue;
                return color;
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
