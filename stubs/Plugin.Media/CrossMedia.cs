// Stand-in for Xam.Plugin.Media (not served here): the device camera and photo library, written from
// the calls the app's CameraCentre makes. There is no camera here: taking a photo writes a tiny
// valid PNG to Directory/Name under the user's application data folder, and picking
// a photo returns the last one taken.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        internal MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public sealed class CrossMedia
    {
        private MediaFile _lastPhoto;

        public static CrossMedia Current { get; } = new CrossMedia();

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), options.Directory ?? "", options.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, OnePixelPng);
            _lastPhoto = new MediaFile(path);
            return Task.FromResult(_lastPhoto);
        }

        public Task<MediaFile> PickPhotoAsync() => Task.FromResult(_lastPhoto);

        /// <summary>A 1 x 1 grey PNG.</summary>
        private static readonly byte[] OnePixelPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAADUlEQVR4AQECAP3/AIAAggCBw24l4AAAAABJRU5ErkJggg==");
    }
}
