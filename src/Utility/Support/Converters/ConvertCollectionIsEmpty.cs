/*
 * The opposite of ConvertCollectionIsAny: true for an empty collection and for anything that is
 * not an enumerable of objects, null included. An exception also gives true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertCollectionIsEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value is IList<object>)
                {
                    return ((IList<object>)value).Count == 0;
                }
                // Count() walks a non-list sequence once. A List<string> lands here and gives true
                // only when it has no items, while a List<int> fails the type test and gives true.
                if (value is IEnumerable<object> && ((IEnumerable<object>)value).Count() == 0)
                {
                    return true;
                }
                else
                    return !(value is IEnumerable<object>);
            }
            catch (Exception)
            {
                return true;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
