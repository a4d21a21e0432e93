// Stands in for the phone's platform services that the app takes from DependencyService: the
// device (a 375 x 667 screen), app links, the usage-event recorder, the calendar, files, Google and
// Apple sign-in and push notifications. What a phone would show or open is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Toolbox.AppleSignIn;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class PhoneServices
    {
        /// <summary>Usage events as "name|code|label|value", in the order the app sent them.</summary>
        public static List<string> Events { get; } = new List<string>();

        /// <summary>Every line the phone showed outside the screen (toasts, links, calendar entries).</summary>
        public static List<string> Shown { get; } = new List<string>();

        public static PhoneDevice Phone { get; } = new PhoneDevice();

        public static void Register()
        {
            DependencyService.RegisterSingleton<IDevice>(Phone);
            DependencyService.RegisterSingleton<IAppLinker>(new AppLinker());
            DependencyService.RegisterSingleton<IDataFridgeCentre>(new DataFridgeCentre());
            DependencyService.RegisterSingleton<IDeviceCalendar>(new DeviceCalendar());
            DependencyService.RegisterSingleton<IFileHelper>(new FileHelper());
            DependencyService.RegisterSingleton<IGoogleManager>(new GoogleManager());
            DependencyService.RegisterSingleton<IAppleSignInService>(new AppleSignInService());
            DependencyService.RegisterSingleton<IPushNotificationService>(new PushNotificationService());
        }

        internal static void Show(string line)
        {
            lock (Shown) Shown.Add(line);
            Console.WriteLine(line);
        }

        public class PhoneDevice : IDevice
        {
            public string Identifier => "PHONEHOST-0001";
            public string VersionCode => Version;
            public string VersionName => Version;
            public string Version { get; set; } = "1.0.0";
            public string Model => "PhoneHost";
            public string PackageName => "PelbeNia";
            public string AppName => "PelbeNia";
            public bool IsRoot => false;
            public string OSVersion => Environment.OSVersion.VersionString;
            public string Language => "zh-TW";
            public string Manufacturer => "PhoneHost";
            public string IP => "127.0.0.1";
            public double Width => 375;
            public double Height => 667;
            public double FontScale => 1;
            public string DeviceToken => Identifier;

            public event EventHandler<FCMCloudMessage> Notification;

            public bool OpenUrl(string url)
            {
                Show($"[open] {url}");
                return true;
            }

            public void ToastMessage(string message) => Show($"[toast] {message}");

            /// <summary>A push message arriving, as the phone's notification service hands it on.</summary>
            public void Notify(FCMCloudMessage message) => Notification?.Invoke(this, message);
        }

        private class AppLinker : IAppLinker
        {
            public void AppLinkByUrl(string linkSchema, string packageID, string linkMessage = "") =>
                Show($"[app link] {linkSchema} {packageID} {linkMessage}".TrimEnd());

            public void GetStoreNewVersion(string packageID) => Show($"[store] {packageID}");
        }

        /// <summary>The usage-event recorder: an enum event is recorded with its Name and Code.</summary>
        private class DataFridgeCentre : IDataFridgeCentre
        {
            public void HttpDataFridge(DataFridgeEnum dataFridgeType, string ev = "") =>
                HttpDataFridge(dataFridgeType.GetName(), dataFridgeType.GetCode(), dataFridgeType.ToString(), ev);

            public void HttpDataFridge(string ea, string ec, string el, string ev = "")
            {
                lock (Events) Events.Add($"{ea}|{ec}|{el}|{ev}");
                Console.WriteLine($"[event] {ea} {ec} {el} {ev}".TrimEnd());
            }
        }

        private class DeviceCalendar : IDeviceCalendar
        {
            public Task<bool> AddAppointment(CalendarEventModel appointment)
            {
                Show($"[calendar] {appointment.ExpireDate:yyyy/MM/dd} {appointment.Title} {appointment.WhereWhen}");
                return Task.FromResult(true);
            }
        }

        /// <summary>Files in a folder of the user's application data.</summary>
        private class FileHelper : IFileHelper
        {
            private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "PelbeNia", "files");

            private static string PathOf(string filename) => Path.Combine(Folder, filename);

            public bool Exists(string filename) => File.Exists(PathOf(filename));

            public void WriteText(string filename, string text)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(PathOf(filename), text);
            }

            public string ReadText(string filename) => File.ReadAllText(PathOf(filename));

            public IEnumerable<string> GetFiles() =>
                Directory.Exists(Folder) ? Directory.GetFiles(Folder).Select(Path.GetFileName) : Enumerable.Empty<string>();

            public void Delete(string filename) => File.Delete(PathOf(filename));
        }

        /// <summary>Google sign-in is a sign-in service that cannot be had here: it reports no user.</summary>
        private class GoogleManager : IGoogleManager
        {
            public void Login(Action<GoogleUser, string> OnLoginComplete) => OnLoginComplete?.Invoke(null, "Google sign-in is not available on this host");

            public void Logout() { }
        }

        /// <summary>Sign in with Apple is a sign-in service: no Apple ID is signed in on this phone, so
        /// every stored Apple user is unknown to it and signing in gives no account.</summary>
        private class AppleSignInService : IAppleSignInService
        {
            public bool IsAvailable => true;

            public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) => Task.FromResult(AppleSignInCredentialState.NotFound);

            public Task<AppleAccount> SignInAsync() => Task.FromResult<AppleAccount>(null);
        }

        private class PushNotificationService : IPushNotificationService
        {
            public string GetPushNotificationToken() => "push-" + Phone.Identifier;
        }
    }
}
