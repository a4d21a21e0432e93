// Stand-in for Syncfusion.Licensing (not served here), written from App.xaml.cs's call. There is no
// valid key, so the key given is kept and refused; the controls go on.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The key last registered (refused).</summary>
        internal static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
            Console.WriteLine("Syncfusion: the licence key was refused (not a valid key).");
        }
    }
}
