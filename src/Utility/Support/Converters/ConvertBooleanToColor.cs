/*
 * Maps a bool to a theme colour from Application resources: true gives colorMain and false gives
 * colorStockGreen. Any other value, or a missing key, gives an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertBooleanToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Looked up before the value is read, so a missing colorMain fails even when the
                // value is false.
                Color mainColor = (Color)Application.Current.Resources["colorMain"];
                if ((bool)value)
                    return mainColor;
                else
                    return ((Color)Application.Current.Resources["colorStockGreen"]);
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
