using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// The latest app version in each store.
    /// </summary>
    public class IC_O_60 : IC_O_00_LOGIN { }

    public class IC_O_60R : IC_O_00R
    {
        public string iosVersion { get; set; } = "";
        public string androidVersion { get; set; } = "";

        /// <summary>
        /// The version to compare with this phone's: iOS reads iosVersion, any other platform
        /// androidVersion.
        /// </summary>
        public string GetCompareVersion()
        {
            return Device.RuntimePlatform == Device.iOS ? iosVersion : androidVersion;
        }
    }
}
