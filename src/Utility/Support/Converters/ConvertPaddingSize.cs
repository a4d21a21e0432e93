using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertPaddingSize : IValueConverter
    {
        /// <summary>
        /// The parameter holds one size for all sides or four (left top right bottom), in points for a
        /// 375-wide screen; the value is the screen's extent: "10 5 10 5" with extent 2 gives 20 10 20 10.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var sizes = parameter.ToString().Split(' ').Select(s => int.Parse(s) * System.Convert.ToDouble(value)).ToArray();
                return sizes.Length == 4 ? new Thickness(sizes[0], sizes[1], sizes[2], sizes[3]) : new Thickness(sizes[0]);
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
