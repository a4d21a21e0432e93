/*
 * Code-behind for a page whose rows bind to StockLotteryObject items, handling three per-row
 * buttons. The info button forwards the row to the view model's StockInfoCommand. The order button
 * opens an external app link, either at once or after a confirmation popup. The select button
 * opens a selection popup preset with the row's stock and closes all popups when it finishes. Each
 * handler finds its row through the button's BindingContext, does nothing if a type check fails,
 * and swallows any exception.
 */
using System;
using System.Linq;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using PRISALIN.Support.Extensions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_4 : BasePage
    {
        /// <summary>
        /// If InitializeComponent throws, the exception is swallowed, so the page is still
        /// constructed but its XAML-defined controls may be unset.
        /// </summary>
        public Page_12_2_4()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The row comes from the button's BindingContext and the view model from the page's; the
        /// command runs with the row as its parameter, but only when CanExecute(null) returns true.
        /// </summary>
        void btnInfo_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                if (sender is Button btn)
                {
                    if (btn.BindingContext is StockLotteryObject data)
                    {
                        if (this.BindingContext is Page_12_2_4_ViewModel vm)
                        {
                            if (vm.StockInfoCommand.CanExecute(null))
                            {
                                vm.StockInfoCommand.Execute(data);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {}
        }

        async void btnOrder_Clicked(object sender, System.EventArgs e)
        {

            try
            {
                if (sender is Button btn)
                {
                    if (btn.BindingContext is StockLotteryObject data)
                    {
                        // The handler does nothing unless the application's MainPage is a
                        // NavigationPage, because the popup is pushed on that page's navigation.
                        if (Application.Current.MainPage is NavigationPage navPage)
                        {
                            // On Android, when the upper-cased device name contains the fixed
                            // substring and energy saver is on, the link opens at once and the
                            // return skips the confirmation popup.
                            if (Device.RuntimePlatform == Device.Android &&
                                  DeviceInfo.Name.ToUpper().Contains("HTC") &&
                                  Battery.EnergySaverStatus == Xamarin.Essentials.EnergySaverStatus.On)
                            {
                                // Device.OnPlatform takes values in iOS, Android, WinPhone order,
                                // so iOS gets the URL scheme and store id, while Android gets an
                                // empty first argument and the package id.
                                DependencyService.Get<PelbeNia.Toolbox.Interface.IAppLinker>().AppLinkByUrl(
                                    Device.OnPlatform<string>("examplestock.ios://", "", ""),
                                    Device.OnPlatform<string>("APP_STORE_ID", "com.example.stockapp", ""),
                                    "");
                                return;
                            }

                            var popup = new Popup_Message($"您即將前往掌中財神?");
                            popup.Confirmed += (s, evt) =>
                            {
                                DependencyService.Get<PelbeNia.Toolbox.Interface.IAppLinker>().AppLinkByUrl(
                                    Device.OnPlatform<string>("examplestock.ios://", "", ""),
                                    Device.OnPlatform<string>("APP_STORE_ID", "com.example.stockapp", ""),
                                    "");
                            };
                            // The link opens only from the Confirmed handler, so closing the popup
                            // any other way opens nothing.
                            await navPage.Navigation.PushPopupAsync(popup);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        async void btnSelect_Clicked(object sender, System.EventArgs evt)
        {
            try
            {
                if (sender is Button btn)
                {
                    if (btn.BindingContext is StockLotteryObject data)
                    {
                        // This is the same device check as the order button, but here it shows an
                        // alert and stops instead of going on.
                        if (Device.RuntimePlatform == Device.Android &&
                            DeviceInfo.Name.ToUpper().Contains("HTC") &&
                            Battery.EnergySaverStatus == Xamarin.Essentials.EnergySaverStatus.On)
                        {
                            DisplayAlert("", @"親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                            return;
                        }
                        // The popup's list holds one stock whose code is V10, name is V11, and
                        // full code is derived from V10 by the extension method.
                        var popup = new Popup_3_1_4_2()
                        {
                            SelectList = new System.Collections.Generic.List<IC_O_26_Stock>
                            {
                                new IC_O_26_Stock
                                {
                                    code = data.G03Data.V10,
                                    name = data.G03Data.V11,
                                    FullCode = data.G03Data.V10.GetStockFullCodeByCode()
                                }
                            }
                        };
                        // This handler and the Confirmed handler are identical: each closes every
                        // open popup, but only when the sender is this popup type and the popup
                        // stack is not empty.
                        popup.Cancled += async (s, e) =>
                        {
                            try
                            {
                                if (s is Popup_3_1_4_2 && PopupNavigation.Instance.PopupStack.Any())
                                {
                                    await this.Navigation.PopAllPopupAsync();
                                }
                            }
                            catch (Exception)
                            { }
                        };
                        popup.Confirmed += async (s, e) =>
                        {
                            try
                            {
                                if (s is Popup_3_1_4_2 && PopupNavigation.Instance.PopupStack.Any())
                                {
                                    await this.Navigation.PopAllPopupAsync();
                                }
                            }
                            catch (Exception)
                            { }
                        };
                        // This push uses the page's own Navigation, while the order handler uses
                        // the root NavigationPage's.
                        await this.Navigation.PushPopupAsync(popup);
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
