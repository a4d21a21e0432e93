using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Utility.Toolbox.Helper;

namespace PRISALIN.Support
{
    /// <summary>
    /// 相機與相簿: the photo last taken or picked is the current media source.
    /// </summary>
    public static class CameraCentre
    {
        private static MediaFile _currentMediaSource;

        /// <summary>
        /// Takes a photo, kept as directory/name. False when there is no camera or no photo was taken.
        /// </summary>
        public static async Task<bool> TakePhoto(string directory, string name)
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                return false;

            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = directory, Name = name });
            if (file == null)
                return false;
            _currentMediaSource = file;
            return true;
        }

        /// <summary>
        /// Picks a photo from the album; nothing picked leaves no current media source.
        /// </summary>
        public static async Task OpenFile()
        {
            await CrossMedia.Current.Initialize();
            if (CrossMedia.Current.IsPickPhotoSupported)
                _currentMediaSource = await CrossMedia.Current.PickPhotoAsync();
        }

        public static MediaFile GetCurrentMediaSource()
        {
            return _currentMediaSource;
        }

        public static Stream GetStreamFromBase64(string base64)
        {
            return new MemoryStream(Base64.ConvertBase64ToByte(base64));
        }

        public static string ConverImageStreamToBase64(Stream stream)
        {
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return Convert.ToBase64String(bytes.ToArray());
            }
        }
    }
}
