/*
 * Colours text by comparing the bound id with the saved Settings.MemberID: a match gives
 * colorStockGreen and any other id gives white.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertChatReadToTextColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                Color greenColor = (Color)Application.Current.Resources["colorStockGreen"];
                // The comparison is an ordinal, case-sensitive string match. A null value matches
                // only when MemberID is also null, and a non-string value fails the cast and
                // returns an empty string.
                if (PRISALIN.Support.Settings.MemberID == (string)value)
                {
                    return greenColor;
                }
                else
                {
                    return Color.White;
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
