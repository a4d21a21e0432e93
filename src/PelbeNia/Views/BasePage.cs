/*
 * Serves as the shared base for content pages: it turns on the iOS safe area, hides the navigation
 * bar, and on each appearance runs a one-time version check. After the check it tells a
 * Page_Base_ViewModel binding context that the page is current and runs that view model's
 * appearing command. On disappearing it clears the current flag and runs the disappearing command.
 * Two helpers read a color or a size from the application resources, falling back to transparent
 * or zero.
 */
using System;
using PRISALIN.Support;
using PelbeNia.ViewModels;
using Toolbox.Interface;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using PelbeNia.Toolbox.Interface;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace PelbeNia.Views
{
    public class BasePage : ContentPage
    {
        public BasePage()
        {
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The flag is set before the await, so pages that appear while the request is still
            // pending do not start a second check.
            if (!DataCentre.GetInstance().VersonUpdateChecked)
            {
                DataCentre.GetInstance().VersonUpdateChecked = true;
                // A failure in the request or the comparison is swallowed and the flag stays set,
                // so the check is not tried again.
                try
                {
                    var api60 = await ApiCentre.GetInstance().Request60();

                    // With no reply there is nothing to compare; the view model is still told below.
                    var needUpdated = api60 != null && DataCentre.GetInstance().RunCompareVersion(DependencyService.Get<IDevice>().Version, api60.GetCompareVersion());

                    if (needUpdated)
                    {
                        await DisplayAlert("版本過期", "您的APP版本不是最新的唷，為了最佳化的體驗，請點選【確認】前往更新版本，謝謝", "確認");
                        DependencyService.Get<IAppLinker>().GetStoreNewVersion(Device.RuntimePlatform == "iOS" ? "YOUR_APP_STORE_ID" : "YOUR_PLAY_STORE_PACKAGE");
                        // Resetting the flag makes the next page appearance check again, so an
                        // outdated app keeps prompting.
                        DataCentre.GetInstance().VersonUpdateChecked = false;
                    }
                }
                catch (Exception ee) { }
            }

            // Pages whose binding context is not a Page_Base_ViewModel skip the flags and
            // commands.
            var baseVieModel = BindingContext as Page_Base_ViewModel;

            if (baseVieModel != null)
            {
                baseVieModel.IsCurrentPage = true;
                baseVieModel.IsBackAble = true;

                // The command runs only when it is set and CanExecute(null) returns true.
                if (baseVieModel.AppearingCommand != null &&
                    baseVieModel.AppearingCommand.CanExecute(null))
                {
                    baseVieModel.AppearingCommand.Execute(null);
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            var baseViewModel = BindingContext as Page_Base_ViewModel;

            if (baseViewModel != null)
            {
                baseViewModel.IsCurrentPage = false;

                if (baseViewModel.DisappearingCommand != null &&
                    baseViewModel.DisappearingCommand.CanExecute(null))
                {
                    baseViewModel.DisappearingCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Returns Color.Transparent when the key is missing or the stored value cannot be cast to
        /// Color.
        /// </summary>
        public Color GetStaticResourceColor(string key)
        {
            try
            {
                if (Application.Current.Resources.ContainsKey(key))
                {
                    return (Color)Application.Current.Resources[key];
                }

                return Color.Transparent;
            }
            catch (Exception error)
            {
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Returns 0 when the key is missing or the value is not a boxed double, so an int resource
        /// such as 12 fails the cast and also gives 0.
        /// </summary>
        public double GetStaticResourceSize(string key)
        {
            try
            {
                if (Application.Current.Resources.ContainsKey(key))
                {
                    return (double)Application.Current.Resources[key];
                }

                return 0;
            }
            catch (Exception error)
            {
                return 0;
            }
        }
    }
}
