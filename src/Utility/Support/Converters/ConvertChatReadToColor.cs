using System;
using Xamarin.Forms;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertChatReadToColor : IValueConverter
    {
        /// <summary>
        /// The background that goes with chatReadToTextColor: colorDarkGray when the bound string
        /// equals Settings.MemberID, colorGrayBlue otherwise. A missing resource goes to the catch.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string key = PRISALIN.Support.Settings.MemberID == (string)value ? "colorDarkGray" : "colorGrayBlue";
                return (Color)Application.Current.Resources[key];
            }
            catch
            {
                return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
