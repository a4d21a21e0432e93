/*
 * Replaces one exact marker string with an image API address built from Settings.SourceAPIDomain.
 * Every other value, including non-strings, passes through unchanged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertSpecialUrl : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value as string == "TVB_PRISALIN")
                {
                    // The path follows the domain directly with no separator between them, so the
                    // saved domain's own ending decides the join.
                    return "{0}adminct/ajax/apiImage".FormatWith(PRISALIN.Support.Settings.SourceAPIDomain);
                }
                else
                    return value;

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
