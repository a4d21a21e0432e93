/*
 * Turns a Base64 string from a binding into an ImageSource. Null, empty, non-string or undecodable
 * input gives null, and the conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Utility.Support.Converters
{
    [Preserve(AllMembers = true)]
    public class ConvertBase64ToImageSource : IValueConverter
    { //64转图像源
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The as-cast makes any non-string value null, so it also returns null here.
                if (string.IsNullOrEmpty(value as string))
                {
                    return null;
                }
                byte[] data = Toolbox.Helper.Base64.ConvertBase64ToByte(value as string);
                // The factory opens a new MemoryStream over the same decoded bytes each time the
                // image asks for a stream.
                return ImageSource.FromStream(() => new MemoryStream(data));
            }
            catch
            {
                return null;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
