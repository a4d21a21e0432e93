using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertBooleanToSwitchSource : IValueConverter
    {
        /// <summary>
        /// Only the parameter "OnOff" produces text: "ON" for true and "OFF" for false. Any other
        /// parameter, or none at all, gives an empty string whatever the value is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string word = (string)parameter;
                if (word == "OnOff")
                {
                    if ((bool)value)
                        return "ON";
                    else
                        return "OFF";
                }
                else

                    return "";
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
