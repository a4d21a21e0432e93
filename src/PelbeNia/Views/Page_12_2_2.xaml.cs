/*
 * Handles the three per-row buttons of a stock list page. Each handler reads the row's
 * IC_O_54R_StockData from the clicked button's BindingContext and ignores the click if that cast
 * fails. The info button passes the row to the view model's StockInfoCommand, the select button
 * opens a Popup_3_1_4_2 preloaded with that stock, and the order button asks for confirmation
 * before handing off to another app through IAppLinker. On Android devices whose name matches a
 * given string while energy saver is on, select shows an alert instead, and order skips the
 * confirmation and links at once. Each handler catches and drops any exception.
 */
using PelbeNia.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using PelbeNia.Toolbox.Interface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Rg.Plugins.Popup.Services;
using PelbeNia.Models;
using System.Collections.Generic;
using PRISALIN.Support.Extensions;
using Xamarin.Essentials;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_2 : BasePage
    {
        public Page_12_2_2()
        {
            InitializeComponent();
        }

        #region Event

        void btnInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                var view = sender as Button;
                if (null != view)
                {
                    // Each button sits inside a row template, so its inherited BindingContext is
                    // that row's data item.
                    var item = view.BindingContext as IC_O_54R_StockData;
                    if (null != item)
                    {
                        var vm = this.BindingContext as Page_12_2_2_ViewModel;
                        // CanExecute is checked first so the command's own guard decides whether
                        // the row is acted on; a page whose BindingContext is another type does
                        // nothing.
                        if (null != vm && vm.StockInfoCommand.CanExecute(item))
                        {
                            vm.StockInfoCommand.Execute(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        async void btnSelect_Clicked(object sender, EventArgs evt)
        {
            try
            {
                var view = sender as Button;
                if (null != view)
                {
                    var item = view.BindingContext as IC_O_54R_StockData;
                    if (null != item)
                    {
                        // DeviceInfo.Name is upper-cased so the substring match ignores case; all
                        // three conditions must hold for the alert path, which returns without
                        // opening the popup.
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                        {
                            await DisplayAlert("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                            return;
                        }

                        // The popup gets a one-item selection built from the row: code and name
                        // are copied from id and name, and FullCode is derived from the id by
                        // GetStockFullCodeByCode.
                        var popup = new Popup_3_1_4_2()
                        {
                            SelectList = new List<IC_O_26_Stock>() { new IC_O_26_Stock() { code = item.id, name = item.name, FullCode = item.id.GetStockFullCodeByCode() } }
                        };
                        // Cancel and confirm both close every open popup; the PopupStack check
                        // keeps PopAllPopupAsync from being called when nothing is shown.
                        popup.Cancled += async (s, e) =>
                        {
                            try
                            {
                                if (s is Popup_3_1_4_2 && PopupNavigation.Instance.PopupStack.Any())
                                {
                                    await this.Navigation.PopAllPopupAsync();
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            return;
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
                            catch (Exception ex)
                            {

                            }
                            return;
                        };
                        await this.Navigation.PushPopupAsync(popup);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        async void btnOrder_Clicked(object sender, EventArgs e)
        {
            try
            {
                var view = sender as Button;
                if (null != view)
                {
                    var item = view.BindingContext as IC_O_54R_StockData;
                    if (null != item)
                    {
                        // The order flow runs only when the app's root page is a NavigationPage;
                        // otherwise the click is ignored.
                        var nav = Application.Current.MainPage as NavigationPage;
                        if (null != nav)
                        {
                            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                // Device.OnPlatform returns its iOS, Android or Windows argument
                                // for the running platform, so on Android the URL is empty and the
                                // second argument supplies the package identifier.
                                DependencyService.Get<IAppLinker>().AppLinkByUrl(Device.OnPlatform("stockapp.ios://", "", ""), Device.OnPlatform("APP_STORE_ID", "com.example.stockapp", ""), "");
                                return;
                            }

                            // The link opens only when the user confirms; dismissing the popup
                            // opens nothing.
                            var popup = new Popup_Message("您即將前往掌中財神?");
                            popup.Confirmed += (s, evt) => DependencyService.Get<IAppLinker>().AppLinkByUrl(Device.OnPlatform("stockapp.ios://", "", ""), Device.OnPlatform("APP_STORE_ID", "com.example.stockapp", ""), "");

                            await nav.PushPopupAsync(popup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
