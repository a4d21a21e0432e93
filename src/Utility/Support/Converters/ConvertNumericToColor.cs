/*
 * Picks a text colour from the sign of a bound double. Positive gives colorMain, negative gives
 * colorStockGreen from Application resources, and Gray is returned when the value cannot be read.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    /// <summary>
    /// 類別ValueConverter，正為紅，負為綠，零為白
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConvertNumericToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                Color mainColor = (Color)Application.Current.Resources["colorMain"];
                // Only a boxed double unboxes. An int, a decimal or a numeric string goes to the
                // catch and shows Gray, not the white used for zero.
                if ((double)value == 0)
                    return Color.White;
                else if ((double)value > 0)
                    return mainColor;
                else
                    return ((Color)Application.Current.Resources["colorStockGreen"]);
            }
            catch
            {
                return Color.Gray;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
