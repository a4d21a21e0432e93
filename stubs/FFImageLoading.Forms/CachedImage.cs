// Stand-in for Xamarin.FFImageLoading.Forms (not served here): the cached image view, written from
// the app's code and XAML. It is a plain Xamarin.Forms Image (bindable Source, Aspect) with the
// downsampling flag the XAML sets; nothing is cached or decoded here.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>Whether the image is decoded at the view's size; kept only.</summary>
        public bool DownsampleToViewSize { get; set; }
    }
}
