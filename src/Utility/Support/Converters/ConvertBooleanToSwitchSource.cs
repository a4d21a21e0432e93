using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertBooleanToSwitchSource : IValueConverter
    {
        /// <summary>
        /// The value is a bool or a flag string ("1" is on). The parameter "OnOff" gives "ON" or
        /// "OFF"; without it the switch image "toggle_on" or "toggle_off".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string word = (string)parameter;
                bool on = value is bool flag ? flag : (string)value == "1";
                if (word == "OnOff")
                {
                    if (on)
                        return "ON";
                    else
                        return "OFF";
                }
                else

                    return on ? "toggle_on" : "toggle_off";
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
