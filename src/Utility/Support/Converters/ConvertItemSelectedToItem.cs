/*
 * Passes on the first entry of a SelectionChangedEventArgs' CurrentSelection in place of the event
 * data.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertItemSelectedToItem : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // An empty selection, or a value of any other type, fails here and gives an empty
                // string.
                return ((SelectionChangedEventArgs)value).CurrentSelection[0];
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
