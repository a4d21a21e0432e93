/*
 * Reports whether a bound collection has at least one item. Anything that is not an enumerable of
 * objects, null included, gives false, and so does any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertCollectionIsAny : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // IList<object> is invariant, so a List<string> skips this test and is counted by
                // the LINQ check below.
                if (value is IList<object>)
                {
                    return ((IList<object>)value).Count > 0;
                }
                // IEnumerable<object> is covariant only over reference types. A List<int> is
                // therefore not one and gives false even when it has items.
                if (value is IEnumerable<object> && ((IEnumerable<object>)value).Count() > 0)
                {
                    return true;                                                                           
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
