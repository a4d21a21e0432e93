using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertPaddingSize : IValueConverter
    {
        /// <summary>
        /// The value is a count of tenths of fontSizeLarge, applied equally to all four sides. For
        /// example, "5" with fontSizeLarge 27 gives 0.5 × 27 = 13.5. The resource must be set by
        /// SetupSize before this runs.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int size = int.Parse((string)value);
                double defaultSize = double.Parse(Application.Current.Resources["fontSizeLarge"].ToString());
                double sizeCount = size*0.1*defaultSize;
                Thickness t = new Thickness(sizeCount);
                return t;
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
