/*
 * Shortens a number for display. Zero becomes "*", ten thousand or more is shown in 萬 units, a
 * hundred million or more in 億 units, and smaller values keep at most two decimals.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertNumericToMajor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Parsing the ToString text accepts ints, doubles, decimals and numeric strings
                // alike, under the current culture.
                decimal d = Decimal.Parse(value.ToString());
                // Examples: 250000000 gives "2.5億", 123456 gives "12.35萬" and 9999.999 gives
                // "10,000". Negatives get only the 萬 form, so -300000000 gives "-30,000萬".
                if (d == 0)
                    return "*";
                else if (d >= 100000000)
                    return String.Format("{0:#,##0.##}億", d / 100000000);
                else if (d >= 10000)
                    return String.Format("{0:#,##0.##}萬", d / 10000);
                else if (d <= -10000)                                                                                                                                                                                                                                                        
                    return String.Format("{0:#,##0.##}萬", d / 10000);
                else
                    return String.Format("{0:#,##0.##}", d);
            }
            catch
            {
                // A value that fails to parse is formatted as it is. A non-numeric string comes
                // back unchanged, and null gives "".
                return String.Format("{0:#,##0.##}", value);
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
