/*
 * Spreads a trimmed label over several lines by passing each bracket or colon marker, with "\n",
 * to InsertStringBefore or InsertStringAfter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertStringExtand : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string input = ((string)value).Trim();
                // Newlines are placed before "(", after ")", and before both the ASCII ":" and the
                // full-width "：".
                input = input.InsertStringBefore("(", "\n");
                input = input.InsertStringAfter(")", "\n");
                input = input.InsertStringBefore(":", "\n");
                input = input.InsertStringBefore("：", "\n");
                // A trailing colon of either width gets the character U+3164 appended. An empty
                // string after trimming fails this index and, like null or a non-string, returns
                // an empty string.
                if (input[input.Length - 1] == '：' || input[input.Length - 1] == ':')
                    input = input + "\u3164";
                return input;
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
