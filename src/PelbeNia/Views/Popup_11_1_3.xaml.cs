/*
 * Shows a popup that lets the user take an avatar photo with the camera or pick one from files,
 * then calls PhotoChooseDelegate so the opener can react. Tapping the background closes the popup.
 * On iOS, the first camera tap only records a flag, and later taps offer the settings page when
 * camera permission is denied.
 */
using PRISALIN.Support;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Utility.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_11_1_3 : PopupPage
    {
        public delegate void PhotoDelegate();
        /// <summary>
        /// Assigned by the opener; it takes no arguments and carries no image.
        /// </summary>
        public PhotoDelegate PhotoChooseDelegate;

        public Popup_11_1_3()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
            }
        }

        public async void OnBackgroundClick(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {
            }
        }

        public async void OnCameraClick(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On the first iOS tap the flag is set and the permission check is skipped.
                if (Settings.CameraPermisionSet)
                {
                    if (await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera) == PermissionStatus.Denied)
                    {
                        var result = await DisplayAlert("相機開啟失敗", "請至設定頁面開啟相機權限", "設定", "取消");
                        if (result == true)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                    }
                }
                else
                    Settings.CameraPermisionSet = true;
            }
            // The delegate runs only when TakePhoto reports true, even after the denied alert.
            if (await CameraCentre.TakePhoto("PelbeNia", "Avatar"))
            {
                if (PhotoChooseDelegate != null)
                    PhotoChooseDelegate();
            }
        }

        public async void OnPhotoClick(object sender, EventArgs e)
        {
            // The result of OpenFile is not checked, so the delegate runs after every return.
            await CameraCentre.OpenFile();
            if (PhotoChooseDelegate != null)
                PhotoChooseDelegate();
        }
    }
}
