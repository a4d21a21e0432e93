// Stand-in for Plugin.Permissions (not served here), written from Views/Popup_11_1_3.xaml.cs's
// calls. There is no device permission here: the camera is always granted, and there is no system
// settings page to open.
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera }

    public enum PermissionStatus { Denied, Granted }
}

namespace Plugin.Permissions
{
    public sealed class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        /// <summary>Opens the app's page in the system settings; there is none here, so false.</summary>
        public bool OpenAppSettings() => false;
    }
}
