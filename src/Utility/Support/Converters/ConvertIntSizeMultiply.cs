using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertIntSizeMultiply : IValueConverter
    {
        /// <summary>
        /// The parameter is a size in points for a 375-wide screen, the value the screen's extent
        /// (BasicSpace or BasicFont): "28" with extent 1 gives 28.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return int.Parse(parameter.ToString()) * System.Convert.ToDouble(value);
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
