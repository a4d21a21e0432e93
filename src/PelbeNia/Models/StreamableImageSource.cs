using System.IO;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// Holds image bytes in memory so one image can feed several views, since each read of
    /// ImageStream opens a fresh stream over the same bytes.
    /// </summary>
    public class StreamableImageSource : BindableObject
    {
        public static readonly BindableProperty ImageSourceProperty
            = BindableProperty.Create<StreamableImageSource, ImageSource>(p => p.ImageSource, defaultValue: ImageSource.FromFile(""));

        private byte[] ImageRaw { get; set; }

        public Stream ImageStream
        {
            get
            {
                // Have to be able to clone the stream for re-use, because
                // ImageSource.FromStream is evaluating ImageStream on every
                // change to any control using this, we have to generate a new
                // underlying stream each time.
                if( ImageRaw == null )
                {
                    return null;
                }

                return new MemoryStream( ImageRaw );
            }
            set
            {
                // Turn the stream into a byterray all its own, so users can
                // dispose of the stream with their bitmap factory.
                if( value != null )
                {
                    // Buffers the whole stream by its Length, reading until it is full or the
                    // stream ends. A null value leaves any earlier bytes and source in place.
                    ImageRaw = new byte[ value.Length ];
                    int read = 0, count;
                    while( read < ImageRaw.Length && ( count = value.Read( ImageRaw, read, ImageRaw.Length - read ) ) > 0 )
                    {
                        read += count;
                    }

                    // This is to trick the _view_ into having some value in
                    // it that isn't null, or default inital value, that I
                    // would have to depend on as much as I can help.
                    SetValue( ImageSourceProperty, ImageSource.FromStream( () => new MemoryStream( ImageRaw ) ) );
                }
            }
        }

        /// <summary>
        /// While bytes are held, this returns a source that opens a new stream on every load.
        /// Otherwise it returns the stored bindable value.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                if (ImageStream == null)
                {
                    return ( ImageSource )GetValue( ImageSourceProperty );
                }

                return ImageSource.FromStream( () => ImageStream );
            }

            set
            {
                // Dropping the bytes makes the getter fall back to this assigned source instead of
                // the buffered stream.
                ImageRaw = null;
                SetValue( ImageSourceProperty, value );
            }
        }
    }
}
