using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertIntSizeMultiply : IValueConverter
    {
        /// <summary>
        /// The value counts units of ten fontSizeSmall: "2" with fontSizeSmall 17 gives 2 × 10 × 17
        /// = 340. ConvertPaddingSize, by contrast, uses tenths of fontSizeLarge.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int sizeCount = int.Parse((string)value) * 10;
                double defaultSize = double.Parse(Application.Current.Resources["fontSizeSmall"].ToString());
                return defaultSize*sizeCount;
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
