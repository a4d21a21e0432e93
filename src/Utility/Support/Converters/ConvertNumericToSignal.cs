using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNumericToSignal : IValueConverter
    {
        /// <summary>
        /// Returns an up triangle for positive, a down triangle for negative, and empty for zero.
        /// As in ConvertNumericToColor, only a boxed double passes the cast; an int binding goes to
        /// the catch, which shows no signal.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((double)value == 0)
                    return "";
                else if ((double)value > 0)
                    return "△";
                else
                    return ("▽");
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
