// Stand-in for Syncfusion.Licensing (not served here), written from App.xaml.cs's call. There is no
// valid key, so every key given is refused; the controls go on.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) =>
            Console.WriteLine("Syncfusion: the licence key was refused (not a valid key).");
    }
}
