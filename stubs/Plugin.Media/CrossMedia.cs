// Stand-in for Xam.Plugin.Media (not served here): the device camera and photo library, written from
// the calls the app's CameraCentre makes. There is no camera here: taking a photo writes a tiny
// valid PNG (made below) to Directory/Name under the user's application data folder, and picking
// a photo returns the last one taken.
using System;
using System.IO;
using System.Text;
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
            File.WriteAllBytes(path, OnePixelPng());
            _lastPhoto = new MediaFile(path);
            return Task.FromResult(_lastPhoto);
        }

        public Task<MediaFile> PickPhotoAsync() => Task.FromResult(_lastPhoto);

        /// <summary>A 1 x 1 grey PNG: signature, IHDR, IDAT (a stored zlib block) and IEND.</summary>
        private static byte[] OnePixelPng()
        {
            var scanline = new byte[] { 0, 0x80 }; // filter none, one grey pixel
            var idat = new MemoryStream();
            idat.Write(new byte[] { 0x78, 0x01, 0x01, 2, 0, 0xFD, 0xFF }, 0, 7);
            idat.Write(scanline, 0, scanline.Length);
            idat.Write(BigEndian(Adler32(scanline)), 0, 4);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 0, 0, 0, 0 }); // 1 x 1, 8-bit grey
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            png.Write(BigEndian((uint)data.Length), 0, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            png.Write(BigEndian(Crc32(typeAndData)), 0, 4);
        }

        private static byte[] BigEndian(uint value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        private static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var d in data)
            {
                crc ^= d;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
